// Stand-in for NGUI: the widgets, panel, button, click sound, scroll view and NGUITools calls that the scripts use.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName;
	public float fillAmount = 1f;
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}

public class UIButton : MonoBehaviour
{
	public string normalSprite;
}

public class UIPlaySound : MonoBehaviour
{
}

public class UIScrollView : MonoBehaviour
{
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
	}
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		go.SetActive(state);
	}
}
