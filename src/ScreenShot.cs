using UnityEngine;
using System.Collections;
using System.IO;

public class ScreenShot : MonoBehaviour {

	int count = 0;
	void Update () {
		// Each K press starts its own capture, so several can overlap.
		if(Input.GetKeyDown("k")){
			StartCoroutine(ScreenshotEncode());
		}
	}

	/// <summary>
	/// count lives on this instance and restarts at 0, so a new session reuses the same file names.
	/// </summary>
	IEnumerator ScreenshotEncode()
	{
		// wait for graphics to render
		yield return new WaitForEndOfFrame();
		
		// create a texture to pass to encoding
		Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		
		// put buffer into texture
		texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		texture.Apply();
		yield return 0;
		
		// split the process up--ReadPixels() and the GetPixels() call inside of the encoder are both pretty heavy
		
		// encode texture into PNG
		byte[] bytes = texture.EncodeToPNG();
		
		// save the file
		Directory.CreateDirectory(Application.dataPath + "/Desktop");
		File.WriteAllBytes(Application.dataPath + "/Desktop/testscreen-"+count+".png", bytes);
		count++;
		
		// Destroy frees the texture's native memory, which garbage collection does not reclaim.
		Destroy(texture);
	}
}
