/*
 * Per-clip timeline behaviour: when the clip starts it activates and colors the bound controller,
 * each frame it sets the simulation time, and on pause it hides the controller. Each step does
 * nothing while the mixer has not assigned a controller.
 */
using UnityEngine;
using UnityEngine.Playables;

public class ParticleEffectBehaviour : PlayableBehaviour
{
    public float Multiply { get; set; }

    public ParticleController Controller { get; set; }

    public Color MainColor { get; set; }
    public Color EmissionColor { get; set; }

    public override void OnBehaviourPlay(Playable playable, FrameData info)
    {
        if (Controller == null) return;
        Controller.Init(MainColor, EmissionColor);
    }

    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        if (Controller == null) return;
        // Clip-local time is scaled; for example, 0.5 s with Multiply 2 simulates the particles at
        // 1 s.
        var time = (float)playable.GetTime() * Multiply;
        Controller.SetSimurateTime(time);
    }

    public override void OnBehaviourPause(Playable playable, FrameData info)
    {
        if (Controller == null) return;
        Controller.End();
    }
}
