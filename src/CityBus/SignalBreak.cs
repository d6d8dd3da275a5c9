/*
 * Fines the bus once when it drives through this trigger in the direction this object's up axis
 * faces.
 */
using UnityEngine;

namespace CityBus
{
    public class SignalBreak : MonoBehaviour
    {
        void Start()
        {

        }

        void OnTriggerEnter(Collider otherTrigger)
        {
            // A dot product above 0.1 means the bus is heading along that axis, so crossing the
            // other way costs nothing.
            if (otherTrigger.gameObject.CompareTag("CityBus") && Vector3.Dot(otherTrigger.transform.forward, transform.up) > 0.1f)
            {
                BusConductor.instance.busController.coinsHandler.DeductCoins(CityConstants.illegalSignalCrossingChallanAmount, CityConstants.illegalSignalCrossingChallanMessage);
                // Removing the collider and this script makes the fine a one-time charge.
                Destroy(GetComponent<BoxCollider>());
                Destroy(this);
            }
        }
    }
}
