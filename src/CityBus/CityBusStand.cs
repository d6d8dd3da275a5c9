/*
 * A road bus stop that stays hidden and untriggerable until it is activated, then shows its
 * meshes, seats waiting passengers and turns on its indicator and arrow. Start hides everything,
 * registers the stand with the stands manager and caches the child mesh renderers, so
 * ActivateBusStand needs Start to have run first. Seats are claimed through an occupancy flag kept
 * on each seat object. The trigger callbacks count the bus's presence on the conductor and save a
 * respawn pose, while StopHere clears the markers, notifies the stop indicator and logs analytics
 * events.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace CityBus
{
    /// <summary>
    /// This class represents the stand we see on the road. 
    /// Passengers are not generated instantly at the time of this Bus Stand spawn
    /// Rather they are spawned only when the bus approaches the Bus Stand
    /// </summary>
    public class CityBusStand : MonoBehaviour
    {
        public int id;
        /// <summary>
        /// A seat's isOccupied flag is set here when it is claimed; nothing in this class clears
        /// it.
        /// </summary>
        public CityBusStandSeat[] passengerWaitingTransforms;//Vacant Transform from which we take a seat and move to place new passenger at that stand
        public Transform cameraPosTransform;
        public GameObject standIndication;
        public GameObject arrow;
        [HideInInspector]
        public MeshRenderer[] busStopMeshRenderers;


        void Start()
        {
            DeactivateBusStand();
            CityBusStandsManager.instance.RegisterNewBusStand(this);
            // Caching happens before hiding because GetComponentsInChildren with no arguments
            // skips inactive objects and could not find these renderers later.
            busStopMeshRenderers = GetComponentsInChildren<MeshRenderer>();
            for (int i = 0; i < busStopMeshRenderers.Length; i++)
            {
                busStopMeshRenderers[i].gameObject.SetActive(false);
            }
            standIndication.SetActive(false);
            arrow.SetActive(false);
        }

        /// <summary>
        /// Takes the first free seat in array order and marks it occupied before returning it, so
        /// repeated calls hand out distinct seats; returns null once all seats are taken.
        /// </summary>
        public CityBusStandSeat GetAVacantSeat()
        {
            for (int i = 0; i < passengerWaitingTransforms.Length; i++)
            {
                if (!passengerWaitingTransforms[i].isOccupied)
                {
                    passengerWaitingTransforms[i].isOccupied = true;
                    return passengerWaitingTransforms[i];
                }
            }
            Debug.LogError("Passed Through Seat check");
            Debug.LogError("Not enough vacant seats on this bus stand");
            return null;
        }

        //Called when this bus stand is active
        public void ActivateBusStand()
        {
            if (MapSignalManager.instance != null)
            {
                MapSignalManager.instance.UpdateBusStandTransform(transform);
            }
            GetComponent<BoxCollider>().enabled = true;
            for (int i = 0; i < busStopMeshRenderers.Length; i++)
            {
                busStopMeshRenderers[i].gameObject.SetActive(true);
            }
            int noOfPassengers = CityBusLevelManager.instance.GetNoOfPassengersAlreadyStandingForCurrentLevel();
            // Spawns up to the requested count. For example, 5 passengers with 3 seats places 3
            // and then stops at the null seat.
            for (int i = 0; i < noOfPassengers; i++)
            {
                CityBusStandSeat seat = GetAVacantSeat();
                if (seat == null)
                {
                    break;
                }
                PersonController newPerson = CityBusStandsManager.instance.SpawnNewPerson(seat.transform);
                newPerson.busStandSeat = seat;
                // Parenting to the stand makes the spawned passengers follow this stand's
                // transform.
                newPerson.transform.SetParent(this.transform);
            }
            standIndication.SetActive(true);
            arrow.SetActive(true);
        }

        //Called when this bus stand is not active
        public void DeactivateBusStand()
        {
            // With the collider disabled the trigger callbacks do not fire, so an inactive stand
            // never counts the bus.
            GetComponent<BoxCollider>().enabled = false;
        }

        public void StopHere()
        {
            standIndication.SetActive(false);
            arrow.SetActive(false);
            CityBusStandsManager.instance.busStopIndicator.ReachedBusStop2();
            // Only levels below 3 log the extra tutorial arrival event.
            if (UserPrefs.currentLevel < 3)
            {
                SingeltonBase<GAManager>.Instance.LogDesignEvent("Gameplay:TutorialLevel" + UserPrefs.currentLevel + ":ArrivedStand" + id);
            }
            SingeltonBase<GAManager>.Instance.LogDesignEvent("Gameplay:StandStop:Level" + UserPrefs.currentLevel + ":Stand" + id);
        }


        //Called when Bus is at this Bus Stop
        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.CompareTag("CityBus"))
            {
                DebugNew.Log("Bus has arrived at an active Bus Stop");
                // The counter lives on the conductor, so it counts overlaps across every stand.
                BusConductor.instance.standingOnBusStop++;
                // Stores the bus pose at arrival as the point to respawn from.
                UserPrefs.respawnPosition = BusConductor.instance.gameObject.transform.position;
                UserPrefs.respawnRotation.eulerAngles = BusConductor.instance.gameObject.transform.eulerAngles;
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.gameObject.CompareTag("CityBus"))
            {
                DebugNew.Log("Bus is leaving an active Bus Stop");
                BusConductor.instance.standingOnBusStop--;
                // Clamped so that an exit with no counted enter leaves the count at 0 instead of
                // -1.
                BusConductor.instance.standingOnBusStop = Mathf.Max(BusConductor.instance.standingOnBusStop, 0);
            }
        }
    }

}
