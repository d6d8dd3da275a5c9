using UnityEngine;

/// <summary>
/// Instance is the scene's T (the newest one to wake), else a new GameObject named after T; either
/// way it is kept across scene loads.
/// </summary>
public class SingeltonBase<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<T> ();
				if (instance == null) {
					instance = new GameObject (typeof (T).Name).AddComponent<T> ();
				}
				DontDestroyOnLoad (instance.gameObject);
			}
			return instance;
		}
	}

	protected virtual void Awake ()
	{
		if (instance != null && instance != this) {
			Destroy (instance.gameObject);
		}
		instance = this as T;
		DontDestroyOnLoad (gameObject);
	}
}
