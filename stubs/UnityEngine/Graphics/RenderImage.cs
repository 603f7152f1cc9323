// Stand-in for the image-effect step of Unity's camera rendering: once a frame (at Engine.FrameEnd) every active and
// enabled behaviour that declares OnRenderImage(RenderTexture source, RenderTexture destination) gets a screen-sized
// source and destination, temporaries that go back to the pool afterwards. Nothing is drawn.
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class RenderImage
    {
        internal const int ScreenWidth = 1920, ScreenHeight = 1080;

#pragma warning disable CA2255 // the stand-in hooks itself into the frame loop when the assembly loads
        [ModuleInitializer]
#pragma warning restore CA2255
        internal static void Hook() => Engine.FrameEnd += Render;

        static void Render()
        {
            foreach (var b in Engine.components.OfType<Behaviour>().ToList())
            {
                if (!b.isActiveAndEnabled || Engine.Message(b.GetType(), "OnRenderImage", 2) == null) continue;
                var source = RenderTexture.GetTemporary(ScreenWidth, ScreenHeight);
                var destination = RenderTexture.GetTemporary(ScreenWidth, ScreenHeight);
                Engine.Send(b, "OnRenderImage", source, destination);
                RenderTexture.ReleaseTemporary(source);
                RenderTexture.ReleaseTemporary(destination);
            }
        }
    }
}
