/*
 * Moves the player each frame on the XY plane by (horizontal, vertical) × speed × deltaTime, with
 * the intensities set from input. For example, horizontal 1 at speed 3 gives 3 units per second
 * along x. Input of (1, 1) gives about 4.24, because the vector is not normalized.
 */
using UnityEngine;

namespace Field
{
    /// <summary>
    /// 入力の強さでプレイヤーを歩かせる
    /// </summary>
    public class PlayerMover : MonoBehaviour, ICharacterMover
    {
        [SerializeField]
        private float speed = 3f;

        public float VerticalIntensity { get; private set; }
        public float HorizontalIntensity { get; private set; }

        public void UpdateHorizontalIntensity(float value)
        {
            HorizontalIntensity = value;
        }

        public void UpdateVerticalIntensity(float value)
        {
            VerticalIntensity = value;
        }

        private void Update()
        {
            transform.position += new Vector3(HorizontalIntensity, VerticalIntensity, 0) * speed * Time.deltaTime;
        }
    }
}
