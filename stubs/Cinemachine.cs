// Stand-in for the Cinemachine package: a virtual camera that keeps the main camera over the
// transform it follows.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public Transform Follow;
        public Transform LookAt;

        void LateUpdate()
        {
            if (!Follow) return;
            Vector3 target = Follow.position;
            transform.position = new Vector3(target.x, target.y, transform.position.z);
            Camera main = Camera.main;
            if (main) main.transform.position = new Vector3(target.x, target.y, main.transform.position.z);
        }
    }
}
