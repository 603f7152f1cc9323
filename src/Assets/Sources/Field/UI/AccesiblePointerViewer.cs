/*
 * Each LateUpdate, shows a UI pointer over the nearby prop that the event checker reports. The
 * pointer is placed at the prop's position plus the offset, projected to the screen through the
 * current camera. It is hidden when CanViewPointer is false or nothing is near.
 */
using Field.Event;
using UnityEngine;

namespace Field
{
    /// <summary>
    /// 接近しているものの上にポインターを出す
    /// </summary>
    public class AccesiblePointerViewer : MonoBehaviour
    {
        [SerializeField] private AccesibleEventChecker eventChecker;
        [SerializeField] private RectTransform pointer;
        /// <summary>接近物からポインターまでのずれ</summary>
        [SerializeField] private Vector3 offset;

        private CameraChanger cameraChanger;

        public bool CanViewPointer { get; set; }

        public void Initialize(CameraChanger cameraChanger)
        {
            this.cameraChanger = cameraChanger;
        }

        private void LateUpdate()
        {
            var prop = eventChecker.CurrentAccessibleProp;
            // A NullEventProp means nothing is within reach.
            bool isViewing = CanViewPointer && !(prop is NullEventProp);
            pointer.gameObject.SetActive(isViewing);
            if (!isViewing) return;
            // Needs Initialize to have run before the first frame where the pointer is visible.
            pointer.position = cameraChanger.currentCameraController.CameraEntity.WorldToScreenPoint(prop.Position + offset);
        }
    }
}
