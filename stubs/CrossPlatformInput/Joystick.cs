// Stand-in for Unity Standard Assets' on-screen Joystick: only the names of the axes it drives.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public class Joystick : MonoBehaviour
    {
        public string horizontalAxisName = "Horizontal";
        public string verticalAxisName = "Vertical";
    }
}
