using UnityEngine;

public class VehicleStats : MonoBehaviour {

	public string name;
	public float topspeed;
	public float accel;
	public float control;
	public int price;
	public static bool temp;
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
