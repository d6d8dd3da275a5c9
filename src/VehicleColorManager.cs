/*
 * At start, puts the material of the entry matching UserPrefs.currentVehicle into the body's first
 * material slot; when several entries match, the last one wins.
 */
using UnityEngine;

[System.Serializable]
public class VehicleMaterial {
	public int vehicleNo;
	public Material texture;
}
public class VehicleColorManager : MonoBehaviour {

	public MeshRenderer bodyPart;
	public VehicleMaterial[] textures; 
	// Use this for initialization
	void Start () {
		SetVehicleColor ();
	}
	
	// Update is called once per frame
	void Update () {
	}

	void SetVehicleColor () {
		foreach (VehicleMaterial vehMat in textures) {
			if (vehMat.vehicleNo == UserPrefs.currentVehicle) {
				Material[] mats = bodyPart.materials;
				mats[0] = vehMat.texture;

				// materials hands back a copy, so the edited array must be assigned back to take
				// effect.
				bodyPart.materials = mats;
			}
		}
	}
}
