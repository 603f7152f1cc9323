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
        float duration = 5f;
        bool loop = true;

        /// <summary>Playback position in seconds.</summary>
        public float time { get; set; }

        public MainModule main => new MainModule(this);

        /// <summary>Fast-forwards to t seconds (from the start when restart), wrapping when looping, clamped otherwise.</summary>
        public void Simulate(float t, bool withChildren = true, bool restart = true)
        {
            float at = restart ? t : time + t;
            time = loop ? at % duration : Mathf.Min(at, duration);
        }

        /// <summary>Like Unity's module struct: its properties read and write the system.</summary>
        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public float duration { get => system.duration; set => system.duration = value; }
            public bool loop { get => system.loop; set => system.loop = value; }
        }
    }

    /// <summary>A camera looking along its transform's forward (+z) onto a screen of RenderImage's size.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public int pixelWidth => RenderImage.ScreenWidth;
        public int pixelHeight => RenderImage.ScreenHeight;

        /// <summary>Pixel coordinates from the bottom left; z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = orthographic ? orthographicSize : p.z * System.MathF.Tan(fieldOfView * 0.5f * System.MathF.PI / 180f);
            float halfWidth = halfHeight * pixelWidth / pixelHeight;
            return new Vector3((p.x / halfWidth + 1f) * 0.5f * pixelWidth, (p.y / halfHeight + 1f) * 0.5f * pixelHeight, p.z);
        }
    }
}
