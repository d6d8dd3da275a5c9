/*
 * Charges the accident fine when the bus hits a hurdle or traffic car with squared relative speed
 * above 5 (about 2.24 units/s), with a crash sound if sound is on and a spark at the first contact
 * point.
 */
using UnityEngine;

namespace CityBus {
public class CheckCollision : MonoBehaviour {
	Rigidbody m_Rigidbody;
	// Use this for initialization
	void Start () {
		m_Rigidbody = GetComponent<Rigidbody>();	
	}

	void OnCollisionEnter (Collision collision)
	{
		if(collision.collider.CompareTag("BusHurdle") || collision.collider.CompareTag("TrafficCar")){
			if (collision.relativeVelocity.sqrMagnitude > 5f) {
				if (UserPrefs.isSound) {
					SoundManager.Instance.CarCrash ();
				}

				CityBusStandsManager.instance.CrashSpark(collision.contacts[0].point);
				BusConductor.instance.busController.coinsHandler.DeductCoins (CityBus.CityConstants.accidentFineAmount, CityBus.CityConstants.accidentDisplayMessage);
			}
		}
	}
}
}
