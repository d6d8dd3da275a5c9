/*
 * Shows one bag chosen at random; the integer Random.Range excludes its upper bound, so every
 * index can be picked.
 */
using UnityEngine;

namespace CityBus {
public class ChooseBag : MonoBehaviour {
	public GameObject[] allBags;
	// Use this for initialization
	void Start () {
		int bagIndex = Random.Range (0, allBags.Length);
		for (int i = 0; i < allBags.Length; i++) {
			allBags [i].SetActive (false);	
		}
		allBags[bagIndex].SetActive(true);
	}
}
}
