// Stand-in for the ManualCameraClipping asset script (MobileSelection holds a reference to it; nothing is called).
using UnityEngine;

public class ManualCameraClipping : MonoBehaviour
{
}
