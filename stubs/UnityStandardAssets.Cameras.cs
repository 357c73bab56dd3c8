// Stand-in for the Standard Assets camera rig (not the rig): AutoCam keeps the target it is given;
// LookatTarget only stands on the camera to be enabled.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public class AutoCam : MonoBehaviour
    {
        public Transform Target { get; private set; }
        public void SetTarget(Transform newTransform) => Target = newTransform;
    }

    public class LookatTarget : MonoBehaviour { }
}
