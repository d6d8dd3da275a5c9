/*
 * Each frame, shows how many characters labelToCount may still take before reaching
 * totalCharacters; 150 characters against 140 shows -10.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class CharacterCounter : MonoBehaviour {

	public UILabel labelToCount;
	UILabel mLabel;
	public int totalCharacters = 140;

	void Start () {
		mLabel = GetComponent<UILabel> ();
	}

	void Update () {
		mLabel.text = (totalCharacters - labelToCount.text.Length).ToString ();
	}
}
