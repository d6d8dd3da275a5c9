using UnityEngine;

public class Messages : MonoBehaviour {

	public GameObject TaficSignalMessage;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
