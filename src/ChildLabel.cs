using UnityEngine;

public class ChildLabel : MonoBehaviour {

	public UILabel parent;
	UILabel _mLabel;
	// Use this for initialization
	void Start () {
		_mLabel = GetComponent<UILabel> ();
	}
	
	// Update is called once per frame
	void Update () {
		// Copies every frame, so this label always mirrors the parent.
		_mLabel.text = parent.text; 
	}
}
