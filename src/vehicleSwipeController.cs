/*
 * Turns a held-pointer drag in the middle of the screen into yaw of ObjectToMove and pitch of
 * maincamera. Each frame, the drag vector from the press point is normalized and matched against
 * eight directions in a fixed order. Horizontal matches spin the object at a speed set by the drag
 * length, and vertical ones nudge the camera pitch within narrow limits. When no matched drag is
 * in progress, the last horizontal spin coasts to a stop as rotationTime counts down.
 */
using UnityEngine;

public class VehicleSwipeController : MonoBehaviour
{
    public Transform ObjectToMove;
    public Transform maincamera;
    private Vector2 _firstPressPos;
    private Vector2 _secondPressPos;
    private Vector2 _currentSwipe;
    /// <summary>
    /// Drag length in pixels at the last matched frame; it serves both as spin speed and as the
    /// coast-down counter.
    /// </summary>
    private float rotationTime;
    private bool isLeft, isUp, verticalMov;
    private float turnSpeed = 1f;
    private float turnSpeedDivider = 2f;
    private float camMaxPitch = 6.4f;
    private float camMinPitch = 0.5f;

    public float MinSwipeLength = 5f;

    Vector2 SwipeDirection;

    void Update()
    {

        DetectSwipe();
    }
    public void DetectSwipe()
    {



        // Only pointers inside 15% to 85% of the width and 2% to 90% of the height count; on
        // 1920x1080 that is x 288 to 1632 and y 21.6 to 972.
        if (Input.mousePosition.x >= (Screen.width * 0.15f))
        {


            if (Input.mousePosition.x <= (Screen.width * 0.85f))
            {


                if (Input.mousePosition.y >= (Screen.height * 0.02f))
                {


                    if (Input.mousePosition.y <= (Screen.height * 0.9f))
                    {




                        if (Input.GetMouseButtonDown(0))
                        {
                            // Only a press that begins inside the region sets the start point.
                            _firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                        }

                        // On the press frame both checks pass and the drag is zero, so with a
                        // positive MinSwipeLength, such as the default 5, that frame returns at
                        // the length test.
                        if (Input.GetMouseButton(0))
                        {
                            _secondPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

                            _currentSwipe = _secondPressPos - _firstPressPos;

                            if (_currentSwipe.magnitude < MinSwipeLength)
                            {
                                SwipeDirection = GetCardinalDirections.None;
                                // Returning here also skips the coast-down below, so holding still
                                // pauses any coasting spin.
                                return;
                            }
                            rotationTime = _currentSwipe.magnitude;
                            _currentSwipe.Normalize();
                            // A dot above 0.906 means within about 25 degrees of a unit direction.
                            // Up, Down and Left are tested before the diagonals, so their narrow
                            // zones win where the wider diagonal zones overlap them.
                            if (Vector2.Dot(_currentSwipe, GetCardinalDirections.Up) > 0.906f)
                            {
                                isUp = true;
                                // Setting verticalMov makes the coast-down below do nothing after
                                // a vertical drag.
                                verticalMov = true;



                                // eulerAngles.x lies in 0 to 360, so this lower bound always
                                // holds. Pitching up is allowed from 0 to 6.4 degrees, or above
                                // 355 so that a camera tilted just past zero can come back.
                                if (maincamera.eulerAngles.x >= (camMinPitch - 1f))
                                {
                                    if (maincamera.eulerAngles.x <= camMaxPitch)
                                    {

                                        // Half a degree per second: turnSpeed 1 over divider 2,
                                        // times frame time.
                                        maincamera.Rotate(Vector3.right, (((turnSpeed / turnSpeedDivider) * Time.deltaTime)));
                                        return;

                                    }
                                }
                                if (maincamera.eulerAngles.x > 355)
                                {
                                    if (maincamera.eulerAngles.x < 361)
                                    {

                                        maincamera.Rotate(Vector3.right, ((turnSpeed / turnSpeedDivider) * Time.deltaTime));

                                    }
                                }



                                return;
                            }

                            if (Vector2.Dot(_currentSwipe, GetCardinalDirections.Down) > 0.906f)
                            {
                                isUp = false;
                                verticalMov = true;
                                // Down lowers the angle only between 0.5 and 11.4 degrees, so it
                                // stops once the angle falls just under 0.5.
                                if (maincamera.eulerAngles.x >= camMinPitch)
                                {
                                    if (maincamera.eulerAngles.x <= (camMaxPitch + 5))
                                    {

                                        maincamera.Rotate(Vector3.left, (((turnSpeed / turnSpeedDivider) * Time.deltaTime)));

                                    }
                                }
                                return;
                            }

                            if (Vector2.Dot(_currentSwipe, GetCardinalDirections.Left) > 0.906f)
                            {

                                isLeft = true;
                                verticalMov = false;
                                // Left yaw is 0.25 plus the drag length clamped to 10..90 degrees
                                // per second; a 200-pixel drag turns at 90.25.
                                ObjectToMove.Rotate(Vector3.up, (((turnSpeed / (turnSpeedDivider * 2)) + Mathf.Clamp(rotationTime, 10f, 90f)) * Time.deltaTime));
                                return;
                            }

                            if (Vector2.Dot(_currentSwipe, GetCardinalDirections.UpLeft) > 0.906f)
                            {

                                isLeft = true;
                                isUp = true;
                                verticalMov = false;
                                // Diagonals use the unclamped drag length, so a 200-pixel up-left
                                // drag turns at 200.1 degrees per second.
                                ObjectToMove.Rotate(Vector3.up, (((turnSpeed / (turnSpeedDivider * 5)) + rotationTime) * Time.deltaTime));


                                if (maincamera.eulerAngles.x >= (camMinPitch - 1f))
                                {
                                    if (maincamera.eulerAngles.x <= camMaxPitch)
                                    {
                                        maincamera.Rotate(Vector3.right, (((turnSpeed / turnSpeedDivider) * Time.deltaTime)));
                                        return;
                                    }
                                }
                                if (maincamera.eulerAngles.x > 355)
                                {
                                    if (maincamera.eulerAngles.x < 361)
                                    {
                                        maincamera.Rotate(Vector3.right, ((turnSpeed / turnSpeedDivider) * Time.deltaTime));
                                    }
                                }
                                return;
                            }

                            if (Vector2.Dot(_currentSwipe, GetCardinalDirections.DownLeft) > 0.906f)
                            {

                                isLeft = true;
                                isUp = false;
                                verticalMov = false;
                                ObjectToMove.Rotate(Vector3.up, (((turnSpeed / (turnSpeedDivider * 2)) + rotationTime) * Time.deltaTime));


                                if (maincamera.eulerAngles.x >= camMinPitch)
                                {
                                    if (maincamera.eulerAngles.x <= (camMaxPitch + 5))
                                    {
                                        maincamera.Rotate(Vector3.left, (((turnSpeed / turnSpeedDivider) * Time.deltaTime)));
                                    }
                                }
                                return;
                            }


                            if (Vector2.Dot(_currentSwipe, GetCardinalDirections.Right) > 0.906f)
                            {

                                isLeft = false;
                                verticalMov = false;
                                // Right uses a divider of 10, so its base is 0.1 instead of Left's
                                // 0.25.
                                ObjectToMove.Rotate(Vector3.down, (((turnSpeed / (turnSpeedDivider * 5)) + Mathf.Clamp(rotationTime, 10f, 90f)) * Time.deltaTime));
                                return;
                            }

                            if (Vector2.Dot(_currentSwipe, GetCardinalDirections.UpRight) > 0.906f)
                            {

                                isLeft = false;
                                isUp = true;
                                verticalMov = false;
                                // Vector3.down with a positive angle turns opposite to Vector3.up.
                                ObjectToMove.Rotate(Vector3.down, (((turnSpeed / (turnSpeedDivider * 2)) + rotationTime) * Time.deltaTime));


                                if (maincamera.eulerAngles.x >= (camMinPitch - 1f))
                                {
                                    if (maincamera.eulerAngles.x <= camMaxPitch)
                                    {
                                        maincamera.Rotate(Vector3.right, (((turnSpeed / turnSpeedDivider) * Time.deltaTime)));
                                        return;
                                    }
                                }
                                if (maincamera.eulerAngles.x > 355)
                                {
                                    if (maincamera.eulerAngles.x < 361)
                                    {
                                        maincamera.Rotate(Vector3.right, (((turnSpeed / turnSpeedDivider) * Time.deltaTime)));
                                    }
                                }

                                return;
                            }

                            if (Vector2.Dot(_currentSwipe, GetCardinalDirections.DownRight) > 0.906f)
                            {

                                isLeft = false;
                                isUp = false;
                                verticalMov = false;
                                ObjectToMove.Rotate(Vector3.down, (((turnSpeed / (turnSpeedDivider * 2)) + rotationTime) * Time.deltaTime));


                                if (maincamera.eulerAngles.x >= camMinPitch)
                                {
                                    if (maincamera.eulerAngles.x <= (camMaxPitch + 5))
                                    {
                                        maincamera.Rotate(Vector3.left, (((turnSpeed / turnSpeedDivider) * Time.deltaTime)));
                                    }
                                }
                                return;
                            }
                        }
                    }



                }
            }
        }

        // Runs on release, when the pointer is outside the region, or when no drag is held, but
        // not on frames that returned above. Each frame takes 1.4 off rotationTime and, if the
        // last drag was horizontal, spins at 0.5 plus the clamped value, which is at least 10.5
        // degrees per second. A 100-pixel drag coasts for 72 frames, slowing from 90.5 to 10.5
        // degrees per second.
        if (rotationTime >= 0)
        {
            rotationTime -= 1.4f;
            if (isLeft && !verticalMov)
            {
                ObjectToMove.Rotate(Vector3.up, (((turnSpeed / turnSpeedDivider) + Mathf.Clamp(rotationTime, 10f, 90f)) * Time.deltaTime));
            }
            else if (!verticalMov)
            {
                ObjectToMove.Rotate(Vector3.down, (((turnSpeed / turnSpeedDivider) + Mathf.Clamp(rotationTime, 10f, 90f)) * Time.deltaTime));
            }
        }
    }
    /// <summary>
    /// Diagonal entries are not unit length (about 1.414), so their dot products pass 0.906 within
    /// roughly 50 degrees, wider than the 25 degrees of the axis entries.
    /// </summary>
    private class GetCardinalDirections
    {
        public static readonly Vector2 None = new Vector2(0, 0);
        public static readonly Vector2 Up = new Vector2(0, 1);
        public static readonly Vector2 Down = new Vector2(0, -1);
        public static readonly Vector2 Right = new Vector2(1, 0);
        public static readonly Vector2 Left = new Vector2(-1, 0);
        public static readonly Vector2 UpRight = new Vector2(1, 1);
        public static readonly Vector2 UpLeft = new Vector2(-1, 1);
        public static readonly Vector2 DownRight = new Vector2(1, -1);
        public static readonly Vector2 DownLeft = new Vector2(-1, -1);
    }
}
