// Stand-in for the Cinemachine camera package: a virtual camera whose framing stage sits on the
// same object.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public T GetCinemachineComponent<T>() where T : Component => GetComponent<T>();
    }

    public class CinemachineFramingTransposer : MonoBehaviour
    {
        public float m_CameraDistance = 10f;
    }
}
