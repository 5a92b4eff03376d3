// Stand-in for Cinemachine's CinemachineVirtualCamera: keeps the targets it follows and looks at.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public Transform m_Follow;
        public Transform m_LookAt;

        public Transform LookAt
        {
            get { return m_LookAt; }
            set { m_LookAt = value; }
        }
    }
}
