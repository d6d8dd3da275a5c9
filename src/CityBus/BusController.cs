/*
 * Finds the ground under the bus's outer marker transforms and turns those points into walking
 * paths for passengers, and tells whether the bus is upright. BusConductor requires both a
 * successful ground scan and an upright bus before it opens the doors.
 */
using UnityEngine;




namespace CityBus{
	[RequireComponent (typeof (Rigidbody))]
	public class BusController : MonoBehaviour
	{
		public Transform [] busOuterTransforms;
		public Vector3 [] busOuterRaycastedGroundPositions;
		[HideInInspector]
		public CoinsHandler coinsHandler;
		void Awake ()
		{
			coinsHandler = FindObjectOfType<CoinsHandler> ();
		}

		/// <summary>
		/// Casts straight down from each marker up to the configured distance. The array is
		/// replaced on each call, and the first miss returns false at once, leaving the remaining
		/// entries at zero.
		/// </summary>
		public bool ResetBusOuterRaycastedGroundPositions ()
		{
			bool lSuccess = true;
			RaycastHit hitData;
			var ray = new Ray ();
			ray.direction = Vector3.down;
			busOuterRaycastedGroundPositions = new Vector3 [busOuterTransforms.Length];
			for (int i = 0; i < busOuterTransforms.Length; i++) {
				ray.origin = busOuterTransforms [i].position;
				if (Physics.Raycast (ray, out hitData, CityConstants.maxDistanceToRaycastForOuterBusPositions)) {
					busOuterRaycastedGroundPositions [i] = ray.GetPoint (hitData.distance);
				} else {
					lSuccess = false;
					return lSuccess;
				}
			}
			return lSuccess;
		}

		/// <summary>
		/// Uses the first marker whose forward direction faces the passenger (dot above 0). Every
		/// path ends at ground point 4; paths from markers 1 and 3 pass through points 0 and 2
		/// first. An empty array means no marker faces the passenger.
		/// </summary>
		public Vector3 [] GetPathForPassenger (PersonController passenger)
		{
			for (int i = 0; i < busOuterRaycastedGroundPositions.Length; i++) {
				if (Vector3.Dot (busOuterTransforms [i].forward, (passenger.transform.position - busOuterTransforms [i].position).normalized) > 0) {
					switch (i) {
					case 0:
						return new Vector3 []{ busOuterRaycastedGroundPositions [0], busOuterRaycastedGroundPositions [4] };					
					case 1:
						return new Vector3 []{ busOuterRaycastedGroundPositions [1], busOuterRaycastedGroundPositions [0], busOuterRaycastedGroundPositions [4] };					
					case 2:
						return new Vector3 []{ busOuterRaycastedGroundPositions [2], busOuterRaycastedGroundPositions [4] };					
					case 3:
						return new Vector3 []{ busOuterRaycastedGroundPositions [3], busOuterRaycastedGroundPositions [2], busOuterRaycastedGroundPositions [4] };					
					case 4:
						return new Vector3 []{ busOuterRaycastedGroundPositions [4] };					
					default:
						DebugNew.LogError ("BusController: GetPathForPassenger (PersonController passenger)  index i: " + i.ToString () + " out of range.");
						break;
					}
				}
			}
			DebugNew.LogWarning ("BusController: GetPathForPassenger (PersonController passenger)  no such path exists to get to the bus");
			return new Vector3 [0];
		}

		/// <summary>
		/// The dot of the bus up with world up is the cosine of its tilt, so a larger ratio allows
		/// less tilt.
		/// </summary>
		public bool IsBusStanding ()
		{
			if (Vector3.Dot (this.transform.up, Vector3.up) > CityConstants.busStandingPositionRatio) {
				return true;
			} else {
				return false;
			}
		}
	}
}
