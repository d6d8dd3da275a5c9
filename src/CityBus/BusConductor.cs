/*
 * Runs each bus stop from arrival to departure. Update waits until the bus is almost still and
 * parked straight on the active stand. It then opens the doors: the body is frozen, the camera rig
 * moves to the stand's camera point and the off-boarding coroutine starts. That coroutine chains
 * the boarding call and the boarding coroutine. These end in LeaveBusStand, which moves the level
 * to its next stand and closes the doors. allPersons is the master registry, and the two queues
 * only ever hold its members.
 */
using CityBus;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace CityBus {
[RequireComponent(typeof (BusController))]
public class BusConductor : MonoBehaviour
{
	public GameObject arrow;
	/// <summary>
	/// Set by OnEnable and cleared by OnDisable, so other classes reach the single active conductor
	/// through it.
	/// </summary>
	public static BusConductor instance;

	public DoorHandler doorHandler;
	private Transform previousCameraRigTransform;
	public TweenPosition BusStructure;

	/// <summary>
	/// Captured once in Awake, so every door opening replays the tween between the same two
	/// endpoints.
	/// </summary>
	private Vector3 StartPos;
	private Vector3 EndPos;

	public GameObject PassengerPosition;
	public CityBusSeatsHandler seatsHandler;
	public Transform[] doorToAislePositions;

	/// <summary>
	/// Master list of known persons, filled through RegisterNewPerson; the register and unregister
	/// calls on the two queues below refuse anyone not in it.
	/// </summary>
	public List<PersonController> allPersons;
	public List<PersonController> passengersArrayToGetOnBus;
	public List<PersonController> passengersArrayToLeaveBus;
	[HideInInspector]
	public BusController busController;
	private Rigidbody m_Rigidbody;
	private PassengerCount passengerCount;

	private bool managingPersonsOnBus;
	public int standingOnBusStop = 0;
	/// <summary>
	/// Blocks Update from opening the doors again while a stop is being handled; set on opening,
	/// cleared on closing.
	/// </summary>
	private bool managingPersonsOnBusStop = false;
	public HUDMenuEventListner hud;
	// Use this for initialization
	private void Awake ()
	{
		allPersons = new List<PersonController> ();
		passengersArrayToGetOnBus = new List<PersonController> ();
		passengersArrayToLeaveBus = new List<PersonController> ();
		busController = GetComponent<BusController> ();
		m_Rigidbody = GetComponent<Rigidbody> ();
		passengerCount = FindObjectOfType<PassengerCount> ();

		StartPos = BusStructure.from;
		EndPos = BusStructure.to;
	}

	/// <summary>
	/// Opening needs an upright bus and a ground hit under every outer marker, and returns false
	/// with nothing changed otherwise. The ground points recorded here are what BusController
	/// builds passenger paths from. Closing always succeeds.
	/// </summary>
	private bool TryChangeDoorStatus (bool isOpened)
	{
		if (isOpened) {
			if (busController.IsBusStanding () && busController.ResetBusOuterRaycastedGroundPositions ()) {
				// Kinematic keeps physics from moving the bus while passengers walk to and from
				// it.
				m_Rigidbody.isKinematic = true;
				managingPersonsOnBusStop = true;
				BusStructure.from = StartPos;
				BusStructure.to = EndPos;
				BusStructure.enabled = true;
				StartCoroutine (RoutineToManagePersonOffBus ());
				// The stop plays at 1.5x speed; LeaveBusStand sets the time scale back to 1.
				Time.timeScale = 1.5f;
				hud.SetForwardButtonState (true);
				ChangeDoorStatus (isOpened);
				CityBusStandsManager.instance.currentActiveBusStand.StopHere ();
				return true;
			} else {
				return false;
			}
		} else {
			BusStructure.enabled = true;
			m_Rigidbody.isKinematic = false;
			managingPersonsOnBusStop = false;
			ChangeDoorStatus (isOpened);
			return true;
		}
	}

	/// <summary>
	/// Returns true whether the person was already queued or has just been added, so repeated calls
	/// never create duplicates; returns false only for persons unknown to allPersons.
	/// </summary>
	public bool RegisterPersonToStepOnBus (PersonController incomingPerson)
	{
		if (allPersons.Contains (incomingPerson)) {
			if (passengersArrayToGetOnBus.Contains (incomingPerson)) {
				return true;
			} else {
				passengersArrayToGetOnBus.Add (incomingPerson);
				return true;
			}
		} else {
			return false;
		}
	}

	public bool RegisterPersonToLeaveBus (PersonController incomingPerson)
	{
		if (allPersons.Contains (incomingPerson)) {
			if (passengersArrayToLeaveBus.Contains (incomingPerson)) {
				return true;
			} else {
				passengersArrayToLeaveBus.Add (incomingPerson);
				return true;
			}
		} else {
			return false;
		}
	}

	/// <summary>
	/// False either when the person is unknown or when they were not in the queue.
	/// </summary>
	public bool UnRegisterPersonToStepOnBus (PersonController incomingPerson)
	{
		if (allPersons.Contains (incomingPerson)) {
			return passengersArrayToGetOnBus.Remove (incomingPerson);
		} else {
			return false;
		}
	}

	public bool UnRegisterPersonToLeaveBus (PersonController incomingPerson)
	{
		if (allPersons.Contains (incomingPerson)) {
			return passengersArrayToLeaveBus.Remove (incomingPerson);
		} else {
			return false;
		}
	}

	public bool RegisterNewPerson (PersonController newPerson)
	{
		if (allPersons.Contains (newPerson)) {
			return false;
		} else {
			allPersons.Add (newPerson);
			return true;
		}
	}

	/// <summary>
	/// Removing from the master list also removes the person from both queues, so the coroutines
	/// stop seeing them at index 0.
	/// </summary>
	public bool UnregisterPerson (PersonController personController)
	{
		if (allPersons.Remove (personController)) {
			passengersArrayToGetOnBus.Remove (personController);
			passengersArrayToLeaveBus.Remove (personController);
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Squared distance avoids a square root; MakeACallToGetOnBus compares it with a squared call
	/// distance.
	/// </summary>
	public float GetSquareDistance (PersonController personControllerScript)
	{
		
		return (this.transform.position - personControllerScript.transform.position).sqrMagnitude;
	}

	/// <summary>
	/// The camera rig is the main camera's grandparent, and its RCC_Camera is disabled so it does
	/// not pull the rig back to the bus. The stand lookup has two steps. For example,
	/// currentActiveStandIndex 1 with activeStands[1].stand equal to 4 selects cityBusStands[4].
	/// </summary>
	private void ChangeDoorStatus (bool isOpened)
	{
		
		// The respawn button is off while the doors are open and on again once they close.
		hud.SetRespawnButtonState (!isOpened);
		if (isOpened) {
			Camera.main.transform.parent.parent.GetComponent<RCC_Camera> ().enabled = false;
			previousCameraRigTransform = Camera.main.transform.parent.parent;
			var activeStandIndex = CityBusLevelManager.instance.currentActiveStandIndex;
			activeStandIndex = CityBusLevelManager.instance.currentLevel.activeStands [activeStandIndex].stand;
			var NextCamTransform = CityBusStandsManager.instance.cityBusStands [activeStandIndex].cameraPosTransform;
			Camera.main.transform.parent.parent.position = NextCamTransform.position;
			Camera.main.transform.parent.parent.rotation = NextCamTransform.rotation;
		} else {
			Camera.main.transform.parent.parent.position = previousCameraRigTransform.position;
			Camera.main.transform.parent.parent.rotation = previousCameraRigTransform.rotation;
			Camera.main.transform.parent.parent.GetComponent<RCC_Camera> ().enabled = true;
		}

	}

	/// <summary>
	/// A second enabled conductor only logs an error; the first one stays the instance.
	/// </summary>
	public void OnEnable ()
	{
		if (instance == null) {
			instance = this;
		} else {
			Debug.LogError ("Another instance of Bus Conductor already exists.");
		}
	}

	public void OnDisable ()
	{
		if (instance == this) {
			instance = null;
		} else {
			Debug.LogError ("Bus Conductor instance is not this!");
		}
	}

	/// <summary>
	/// Clearing standingOnBusStop keeps Update from opening the doors at the stand just left. The
	/// next stand is activated before the doors close.
	/// </summary>
	private void LeaveBusStand ()
	{
		standingOnBusStop = 0;
		CityBusLevelManager.instance.ActivateNextBusStand ();
		TryChangeDoorStatus (false);
		hud.SetForwardButtonState (false);
		Time.timeScale = 1f;
	}

	/// <summary>
	/// One pass per arriving passenger: wait 1s, poll every 1s until the leave queue has someone,
	/// then send the head of the queue out. The head is not removed here, so each pass acts on
	/// whoever is at index 0 at that moment. For example, with 8 arrivals the tail adds 1s because
	/// there is at least one, 4s because there are more than 6, and a further 0.5s.
	/// </summary>
	IEnumerator RoutineToManagePersonOffBus ()
	{
		var noOfPassengersToArrive = CityBusLevelManager.instance.GetNoOfPassengersToArrive ();
		managingPersonsOnBus = true;
		yield return new WaitForSeconds (0.6f);


		MakeACallToLeaveBus ();
		yield return null;
		yield return new WaitForSeconds (0.1f);

		for (int i = 0; i < noOfPassengersToArrive; i++) {
			yield return new WaitForSeconds (1f);

			while (passengersArrayToLeaveBus.Count <= 0) {
				yield return new WaitForSeconds (1f);
			}
			passengersArrayToLeaveBus [0].GetOutOfBus ();
		}
		if (noOfPassengersToArrive >= 1) {
			yield return new WaitForSeconds (1f);
		}
		if (noOfPassengersToArrive > 6) {
			yield return new WaitForSeconds (4f);
		}
		yield return new WaitForSeconds (0.5f);
		// The boarding call runs as its own coroutine, and the boarding routine starts 1s later
		// alongside it.
		StartCoroutine (MakeACallToGetOnBus ());
		yield return new WaitForSeconds (1f);
		StartCoroutine (RoutineToManagePersonOnBus ());


	}

	void MakeACallToLeaveBus ()
	{
		// Every rider seated on the bus is queued when any arrivals are due.
		var noOfPassengersToArrive = CityBusLevelManager.instance.GetNoOfPassengersToArrive ();
		for (int i = 0; i < allPersons.Count; i++) {
			if (noOfPassengersToArrive > 0 && allPersons [i].passengerStatus == PassengerStatus.SittingOnSeat) {
				RegisterPersonToLeaveBus (allPersons [i]);
			}
		}
	}

	/// <summary>
	/// Boards as many persons as the stand's noToDepart. Each one waits for the gate queue to be
	/// non-empty, then 1s, then the head boards, then 1s. The passenger count grows by the stand's
	/// figure, not by a count of who actually boarded. PassengerCount is looked up again if Awake
	/// found none.
	/// </summary>
	IEnumerator RoutineToManagePersonOnBus ()
	{
		yield return new WaitForSeconds (1.5f);
		var noOfPassengersToDepart = CityBusLevelManager.instance.GetNoOfPassengersToDepart ();
		yield return null;
		yield return new WaitForSeconds (0.1f);

		for (int i = 0; i < noOfPassengersToDepart; i++) {

			while (passengersArrayToGetOnBus.Count <= 0) {
				yield return new WaitForSeconds (0.3f);

			}
			yield return new WaitForSeconds (1f);
			passengersArrayToGetOnBus [0].GetOnBus ();
			yield return new WaitForSeconds (1f);
		}
		if (noOfPassengersToDepart > 0) {
			yield return new WaitForSeconds (4f);
		}
		managingPersonsOnBus = false;
		if (passengerCount == null) {
			passengerCount = FindObjectOfType<PassengerCount> ();
		}
		passengerCount.AddPassengers (noOfPassengersToDepart);
		LeaveBusStand ();
	}

	/// <summary>
	/// Calls waiting persons inside the call radius toward the gate, in allPersons order, up to the
	/// stand's departure count. Between calls the pause shrinks by 1s and never goes below 0, so
	/// three calls wait 6s, 5s and 4s.
	/// </summary>
	IEnumerator MakeACallToGetOnBus ()
	{
		var callDistanceSqr = CityConstants.callDistance_BusConductor;
		callDistanceSqr *= callDistanceSqr;
		var noOfPassengersToDepart = CityBusLevelManager.instance.GetNoOfPassengersToDepart ();
		int timeToWait=6;
		for (int i = 0; i < allPersons.Count; i++) {
			if (GetSquareDistance (allPersons [i]) < callDistanceSqr && allPersons [i].passengerStatus == PassengerStatus.WaitingForBus && noOfPassengersToDepart > 0) {
				allPersons [i].MoveTowardsBusGate ();
				noOfPassengersToDepart--;
				yield return new WaitForSeconds (timeToWait);
				timeToWait = Mathf.Max (timeToWait - 1, 0);
			}
		}
		yield return new WaitForSeconds (2f);
	}

	// Update is called once per frame
	void Update ()
	{
		// Each check must hold in order: no stop in progress, standingOnBusStop above 0, linear
		// speed under the stopping threshold, squared angular speed under 1, and parked on the
		// active stand. Velocities are zeroed only when the doors really opened.
		if (!managingPersonsOnBusStop) {
			if (standingOnBusStop > 0) {
				if (m_Rigidbody.velocity.sqrMagnitude < CityConstants.busStoppingSpeedSquare) {
					if (m_Rigidbody.angularVelocity.sqrMagnitude < 1f) {
						if (IsBusStandingOnActiveBusStand ()) {
							if (TryChangeDoorStatus (true)) {
								m_Rigidbody.velocity = Vector3.zero;
								m_Rigidbody.angularVelocity = Vector3.zero;
							}
						}
					}
				}
			}
		}
	}




	// Use this for initialization
	void Start ()
	{
		hud = FindObjectOfType<HUDMenuEventListner> ();
	}

	/// <summary>
	/// Compares the bus body (hud.target) with the world centre of the stand's BoxCollider on the
	/// horizontal plane only. A squared distance under 14 means about 3.74 units. A dot above 0.52
	/// between the bus forward and the stand's negative right means less than about 58.7 degrees
	/// off. When the bus is close but at too great an angle, the park-straight popup is shown; when
	/// it is too far away, nothing is shown.
	/// </summary>
	bool IsBusStandingOnActiveBusStand ()
	{
		var activeStandIndex = CityBusLevelManager.instance.currentActiveStandIndex;
		activeStandIndex = CityBusLevelManager.instance.currentLevel.activeStands [activeStandIndex].stand;
		var activeBusStand = CityBusStandsManager.instance.cityBusStands [activeStandIndex].transform;
		var busBody = hud.target.transform;
		Vector3 busStandCenter = activeBusStand.TransformPoint (activeBusStand.GetComponent<BoxCollider> ().center);
		busStandCenter -= busBody.position;
		busStandCenter.y = 0;
		if (busStandCenter.sqrMagnitude < 14f) {
			if (Vector3.Dot (busBody.forward, -activeBusStand.right) > 0.52f) {
				return true;
			} else {
				hud.ShowPopupParkStraight ();
			}
		}


		return false;
	}

	/// <summary>
	/// Points the arrow's LookAtTarget at the given transform.
	/// </summary>
	public void updateArrow (Transform target)
	{
		arrow.GetComponent<LookAtTarget> ().target = target;
	}

}
}
