using UnityEngine;
using System.Collections;

namespace CityBus
{
    // This script is used for each person in the scene
    // It has animation parameters which are changed according to its movement on the way
    [RequireComponent(typeof(Animator))]
    public class PersonController : MonoBehaviour
    {
        // Reference to the Animator component
        Animator m_Animator;
        // Path the current person has to take to reach the street where the bus would stop
        public Vector3[] pathToBus;
        // Index to keep a tab on target waypoint being followed
        public int targetIndexInPathToBus;
        // Current state of the passenger
        public PassengerStatus passengerStatus = PassengerStatus.WaitingForBus;
        // Current bus seat the person is sitting at
        [HideInInspector]
        public CityBusSeat busSeat;
        /// <summary>
        /// Bench at the active stop this person holds; released when they walk to the bus.
        /// </summary>
        [HideInInspector]
        public CityBusStandSeat busStandSeat;
        // Reference to the busConductor
        BusConductor busConductor;
        // Disappearing effect, disabled at start
        public GameObject DisappearingEffect;
        // Entering bus effect, disabled at start
        public GameObject EnteringBusEffect;
        /// <summary>
        /// RequireComponent guarantees the Animator exists, so the cached reference is never null.
        /// </summary>
        void Awake()
        {
            m_Animator = GetComponent<Animator>();
        }
        /// <summary>
        /// Both effect objects must be assigned in the inspector, or this throws.
        /// </summary>
        void Start()
        {
            // Reference to the BusConductor script
            busConductor = BusConductor.instance;
            // Register oneself into a queue of characters waiting for the Bus to arrive
            busConductor.RegisterNewPerson(this);
            // Disable all the particle effects
            DisappearingEffect.SetActive(false);
            EnteringBusEffect.SetActive(false);
        }
        // Makes the person leave the bus stand seat and walk towards the bus
        public void MoveTowardsBusGate()
        {
            // Null when the person never took a bench; otherwise the bench is released before they
            // leave it.
            if (busStandSeat != null)
            {
                busStandSeat.isOccupied = false;
            }

            // First get hold of the path to the start of the bus, and then move on the Path
            pathToBus = busConductor.busController.GetPathForPassenger(this);
            // Reset the waypoint index to the start of the path
            targetIndexInPathToBus = 0;

            // Setting the person state to walking towards the bus stop
            passengerStatus = PassengerStatus.WalkTowardsBus;
            // Animate the character to start walking
            m_Animator.SetBool("walk", true);
        }

        // Makes the person step off the bus
        public void GetOutOfBus()
        {
            // Set the person state to sitting on seat
            this.passengerStatus = PassengerStatus.SittingOnSeat;
            if (passengerStatus == PassengerStatus.SittingOnSeat)
            {
                // This is the step in which the person suddenly appears off bus, at the stop, with some effects
                gameObject.SetActive(true);

                // Set the position of the character to the passenger position of the bus
                transform.position = busConductor.PassengerPosition.transform.position;
                transform.rotation = busConductor.PassengerPosition.transform.rotation;

                // Instantiate the character disappearing effect
                Instantiate(Resources.Load("DisapearingEffect"), transform.position, transform.rotation);

                // Re-enable the animator
                m_Animator.enabled = true;
                // Reset the target index in path towards the bus stop
                targetIndexInPathToBus = 0;
                // Animate the character to start walking
                m_Animator.SetBool("walk", true);

                // A coroutine that will set the passenger state to move towards the bus stop
                StartCoroutine(StopPassenger());
            }

            // Also unregister the person from the queue of people leaving the bus
            busConductor.UnRegisterPersonToLeaveBus(this);
        }

        /// <summary>
        /// The path is requested with the person standing at the bench, then flipped so it ends at
        /// the bench.
        /// </summary>
        IEnumerator StopPassenger()
        {
            // Set person state to walk towards the bus stop
            passengerStatus = PassengerStatus.WalkingTowardsBusStop;
            // Get available vacant seat in Bus Stop
            busStandSeat = CityBusStandsManager.instance.currentActiveBusStand.GetAVacantSeat();

            // First get hold of the path to the seat, and then move on the Path
            // Store the person's current position
            Vector3 originalPosition = transform.position;
            // Transfer the person position to the bus stand seat
            transform.position = busStandSeat.transform.position;
            // Now calculate a path from the seat
            pathToBus = busConductor.busController.GetPathForPassenger(this);
            // Now reset the person position
            transform.position = originalPosition;

            // Reverse the path so that it ends at the bus stand seat
            if (pathToBus.Length == 1)
            {
                // A one-point path becomes the bench itself, so the walk goes straight to the
                // seat.
                pathToBus[0] = busStandSeat.transform.position;
            }

            else if (pathToBus.Length > 1)
            {
                Vector3[] newPathToBus = new Vector3[pathToBus.Length];
                int lastIndex = newPathToBus.Length - 1;
                // Set the last index at the seat's position
                newPathToBus[lastIndex] = busStandSeat.transform.position;
                // Example: path [A, B, C] gives [B, A, seat]; the last computed point C is dropped
                // and the bench is appended.
                for (int i = 0; i < lastIndex; i++)
                {
                    newPathToBus[lastIndex - (1 + i)] = pathToBus[i];
                }
                pathToBus = newPathToBus;
            }

            // Reset the target index in path towards the bus stop
            targetIndexInPathToBus = 0;

            // Animate the character to start walking
            m_Animator.SetBool("walk", true);

            // wait for some time
            yield return new WaitForSeconds(0.1f);
        }
        // Makes the waiting person step into the bus
        public void GetOnBus()
        {
            // Only a queued person starts boarding; in any other state the call just leaves the
            // stepping-on queue.
            if (passengerStatus == PassengerStatus.WaitingToStepOnBusQueue)
            {
                // Set the person state to step into bus
                passengerStatus = PassengerStatus.SteppingIntoBus;
                // A coroutine that will set the passenger state to sitting on bus
                StartCoroutine(StepInToBus());
            }
            // Also unregister the person from the queue of people stepping on the bus
            busConductor.UnRegisterPersonToStepOnBus(this);
        }

        /// <summary>
        /// Nothing moves the position here; each walking state only steers towards the current
        /// waypoint and advances the index.
        /// </summary>
        void FixedUpdate()
        {
            switch (passengerStatus)
            {
                // Make the character walk towards the bus
                case PassengerStatus.WalkTowardsBus:
                    // Check if the followed path is not yet completed
                    if (targetIndexInPathToBus < pathToBus.Length)
                    {
                        // Thresholds are squared distances: 0.18 means within about 0.42 units of
                        // the waypoint.
                        LookAt(pathToBus[targetIndexInPathToBus], 0.05f);
                        // Check if the current waypoint has been reached
                        if( Vector3.SqrMagnitude(transform.position - pathToBus[targetIndexInPathToBus]) < 0.18f)
                        {
                            // Move to the next waypoint
                            targetIndexInPathToBus++;
                        }
                    }
                    // Otherwise register the character to the stepping on the bus's queue
                    else
                    {
                        // The conductor may refuse; the person then goes to RandomWalk, which no
                        // case handles, so steering stops.
                        if (busConductor.RegisterPersonToStepOnBus(this))
                        {
                            // Set the person state to waiting in bus queue
                            passengerStatus = PassengerStatus.WaitingToStepOnBusQueue;
                            // Stop the animation once the bus is reached
                            m_Animator.SetBool("walk", false);
                        }
                        else
                        {
                            Debug.LogError("RandomWalk");
                            passengerStatus = PassengerStatus.RandomWalk;
                        }
                    }
                    break;
                // Make the character move towards his seat in bus
                case PassengerStatus.MovingTowardsSeat:
                    // Check if the followed path is not yet completed
                    if (targetIndexInPathToBus < pathToBus.Length)
                    {
                        // 0.15 squared is a radius of about 0.39 units.
                        LookAt(pathToBus[targetIndexInPathToBus], 0.05f);
                        // Check if the current waypoint has been reached
                        if (Vector3.SqrMagnitude(transform.position - pathToBus[targetIndexInPathToBus]) < 0.15f)
                        {
                            // Move to the next waypoint
                            targetIndexInPathToBus++;
                        }
                    }
                    // Otherwise set the person state to sitting on seat with an animation
                    else
                    {
                        // Stop the walking animation
                        m_Animator.SetBool("walk", false);
                        // Turn towards the bus seat's rotation over some time
                        passengerStatus = PassengerStatus.SittingOnSeat;
                        // The state changes before the coroutine starts, so the next step does not
                        // start it again, and so the coroutine sees SittingOnSeat and snaps to the
                        // seat.
                        StartCoroutine(RoutineChangeRotationTowards(busSeat.transform.rotation, 2));
                        // Set the booleans to sit
                        m_Animator.SetBool("sit", true);
                    }
                    break;
                // 0.1 squared, used here and for the bus-stop walk, is a radius of about 0.32
                // units.
                case PassengerStatus.MovingAwayFromSeat:
                    // Check if the followed path is not yet completed
                    if (targetIndexInPathToBus < pathToBus.Length)
                    {
                        LookAt(pathToBus[targetIndexInPathToBus], 0.05f);
                        // Check if the current waypoint has been reached
                        if (Vector3.SqrMagnitude(transform.position - pathToBus[targetIndexInPathToBus]) < 0.1f)
                        {
                            // Move to the next waypoint
                            targetIndexInPathToBus++;
                        }
                    }
                    // Otherwise step out of the bus
                    else
                    {
                        // Stop the walking animation
                        m_Animator.SetBool("walk", false);
                        // Changed before starting the coroutine; otherwise every later step would
                        // start StepOutOfBus again, since the index stays past the end.
                        passengerStatus = PassengerStatus.SteppingOutOfBus;
                        // Step out of the bus now, walk towards the bus stop, but first enable the character gameObject
                        StartCoroutine(StepOutOfBus());
                    }
                    break;
                case PassengerStatus.WalkingTowardsBusStop:
                    // Check if the followed path is not yet completed
                    if (targetIndexInPathToBus < pathToBus.Length)
                    {
                        LookAt(pathToBus[targetIndexInPathToBus], 0.05f);
                        // Check if the current waypoint has been reached
                        if (Vector3.SqrMagnitude(transform.position - pathToBus[targetIndexInPathToBus]) < 0.1f)
                        {
                            // Move to the next waypoint
                            targetIndexInPathToBus++;
                        }
                    }
                    // Otherwise set the animation controller in idle state
                    else
                    {
                        // Stop the walking animation
                        m_Animator.SetBool("walk", false);
                        // RandomWalk ends the state machine, and because it is not SittingOnSeat
                        // the rotation coroutine will not snap to busSeat.
                        passengerStatus = PassengerStatus.RandomWalk;
                        StartCoroutine(RoutineChangeRotationTowards(busStandSeat.transform.rotation, 2));
                    }
                    break;
            }
        }
        /// <summary>
        /// Turns a fixed fraction of the remaining angle per call: at 0.05, a 90 degree gap closes
        /// by 4.5 degrees first, then less each step.
        /// </summary>
        void LookAt(Vector3 towardsPosition, float lerpRatio)
        {
            Quaternion prevRotation = transform.rotation;
            transform.LookAt(towardsPosition);
            transform.rotation = Quaternion.Lerp(prevRotation, transform.rotation, lerpRatio);
        }
        /// <summary>
        /// About 1.1 s before seating, then 1 s more before the person disappears.
        /// </summary>
        IEnumerator StepInToBus()
        {
            yield return new WaitForSeconds(0.8f);
            yield return new WaitForSeconds(0.3f);
            // Reset the target index
            targetIndexInPathToBus = 0;
            // Remove out of the queue of people waiting to step into the bus
            busConductor.UnRegisterPersonToStepOnBus(this);
            // Set the person state to sitting on seat
            passengerStatus = PassengerStatus.SittingOnSeat;

            // Deactivating the object also stops its FixedUpdate and coroutines, so this is the
            // last thing the routine does.
            yield return new WaitForSeconds(1);
            // Instantiate a particle effect
            Instantiate(Resources.Load("DisapearingEffect"), transform.position, transform.rotation);
            // This effect should be triggered at the exact time as the person disappears in the bus
            gameObject.SetActive(false);
        }
        /// <summary>
        /// Same path planning and flip as StopPassenger, started after a 0.5 s delay.
        /// </summary>
        IEnumerator StepOutOfBus()
        {
            // Wait for the step out to be complete
            yield return new WaitForSeconds(0.5f);
            // Set the gameObject active
            gameObject.SetActive(true);
            // The gameObject should have no parent in the waiting stand
            transform.SetParent(null);

            // Set the character state to walking towards bus stop
            passengerStatus = PassengerStatus.WalkingTowardsBusStop;
            Debug.LogError("GetVacantSeatCalled");
            // Get the seat at the bus stop
            busStandSeat = CityBusStandsManager.instance.currentActiveBusStand.GetAVacantSeat();
            Debug.LogError(busStandSeat);

            // First get hold of the path to the seat, and then move on the Path
            // Store the person's current position
            Vector3 originalPosition = transform.position;
            // Transfer the person position to the bus stand seat
            transform.position = busStandSeat.transform.position;
            // Now calculate a path from the seat
            pathToBus = busConductor.busController.GetPathForPassenger(this);
            // Now reset the person position
            transform.position = originalPosition;

		    // Reverse the path so that it ends at the bus stand seat
		    if (pathToBus.Length == 1)
		    {
			    pathToBus[0] = busStandSeat.transform.position;
		    }

		    else if (pathToBus.Length > 1)
		    {
			    // Same flip as in StopPassenger: the last computed point is dropped and the bench
			    // is appended.
			    Vector3[] newPathToBus = new Vector3[pathToBus.Length];
			    int lastIndex = newPathToBus.Length - 1;
			    // Set the last index at the seat's position
			    newPathToBus[lastIndex] = busStandSeat.transform.position;
			    for (int i = 0; i < lastIndex; i++)
			    {
				    newPathToBus[lastIndex - (1 + i)] = pathToBus[i];
			    }
			    pathToBus = newPathToBus;
		    }

            // Reset the target index in path towards the bus stop
            targetIndexInPathToBus = 0;

            // Animate the character to start walking
            m_Animator.SetBool("walk", true);
        }
        /// <summary>
        /// Takes about 1/localSpeed seconds (speed 2 gives 0.5 s); the final assignment removes any
        /// overshoot of t past 1.
        /// </summary>
        IEnumerator RoutineChangePositionTowards(Vector3 targetPosition, float localSpeed)
        {
            Vector3 currentPosition = transform.position;

            float t = 0;
            while (t < 1)
            {
                t += Time.deltaTime * localSpeed;
                transform.position = Vector3.Lerp(currentPosition, targetPosition, t);
                yield return null;
            }

            transform.position = targetPosition;
        }

        /// <summary>
        /// Same timing rule as the position routine; speed 2 turns in about 0.5 s.
        /// </summary>
        IEnumerator RoutineChangeRotationTowards(Quaternion targetRotation, float localSpeed)
        {
            Quaternion currentRotation = transform.rotation;

            float t = 0;
            while (t < 1)
            {
                t += Time.deltaTime * localSpeed;
                transform.rotation = Quaternion.Lerp(currentRotation, targetRotation, t);
                yield return null;
            }

            // For a seated passenger, the position snaps to the seat, and after 3 s the animator
            // is switched off to hold the pose; GetOutOfBus turns it back on.
            transform.rotation = targetRotation;

            // Check if this is a seated passenger
            if (passengerStatus == PassengerStatus.SittingOnSeat)
            {
                // Bring the passenger towards bus seat's position as well, if they are sitting on a seat
                transform.position = busSeat.transform.position;

                // Wait for some time
                yield return new WaitForSeconds(3);
                // Deactivate the animator at the end
                m_Animator.enabled = false;
            }
        }
    }
}
