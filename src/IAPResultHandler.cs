/*
 * Shows a purchase result message and destroys itself when closed.
 */
using UnityEngine;

public class IAPResultHandler : MonoBehaviour {
	public UILabel msg;
	// Use this for initialization
	void Start () {
	}
	
	public void SetText(string text)
	{
		msg.text = text;
	}

	public void OnClickCross()
	{
		Destroy (this.gameObject);
	}
}
