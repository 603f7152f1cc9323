// Stand-in for Unity's UnityEngine.Renderer, SpriteRenderer, ParticleSystem, ParticleSystemRenderer and Camera:
// components that keep the values set on them. Nothing is drawn and no particle is emitted.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material shared;
        bool ownsMaterial;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }

        public Material sharedMaterial
        {
            get => shared;
            set { shared = value; ownsMaterial = false; }
        }

        /// <summary>
        /// This renderer's own material: on first read a shared material is copied ("NAME (Instance)") and used from then on.
        /// A material assigned here is taken as the renderer's own.
        /// </summary>
        public Material material
        {
            get
            {
                if (!ownsMaterial && shared != null)
                {
                    shared = new Material(shared) { name = shared.name + " (Instance)" };
                    ownsMaterial = true;
                }
                return shared;
            }
            set { shared = value; ownsMaterial = true; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class ParticleSystemRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        /// <summary>Playback position in seconds.</summary>
        public float time { get; private set; }

        public MainModule main => default;

        /// <summary>Fast-forwards to t seconds from the start, wrapping as the system loops.</summary>
        public void Simulate(float t) => time = t % MainModule.Length;

        /// <summary>Like Unity's module struct; a system here lasts 5 s and loops.</summary>
        public struct MainModule
        {
            internal const float Length = 5f;
            public float duration => Length;
        }
    }

    /// <summary>A camera with Unity's default field of view looking along its transform's forward (+z) onto a screen of RenderImage's size.</summary>
    public class Camera : Behaviour
    {
        const float FieldOfView = 60f;

        /// <summary>Pixel coordinates from the bottom left; z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = p.z * System.MathF.Tan(FieldOfView * 0.5f * System.MathF.PI / 180f);
            float halfWidth = halfHeight * RenderImage.ScreenWidth / RenderImage.ScreenHeight;
            return new Vector3((p.x / halfWidth + 1f) * 0.5f * RenderImage.ScreenWidth, (p.y / halfHeight + 1f) * 0.5f * RenderImage.ScreenHeight, p.z);
        }
    }
}
