using UnityEngine;
using UI;

/// <summary>
/// Vehicle unlock notice; closing it returns to the previous state before the object is destroyed.
/// </summary>
public class NewVehicleUnlockedListner : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void OnClickCross()
	{
		SingeltonBase<GameManager>.Instance.ChangeState (SingeltonBase<GameManager>.Instance.GetPreviousGameState());
		Destroy (gameObject);
	}
}
