/*
 * When the graph starts, hands the track's bound controller to every clip behaviour; with no
 * binding, the clips keep a null controller.
 */
using UnityEngine;
using UnityEngine.Playables;

public class ParticleEffectMixerBehaviour : PlayableBehaviour
{
    public ParticleController BindingController { get; set; }

    public override void OnGraphStart(Playable playable)
    {
        if (BindingController == null)
        {
            return;
        }

        int count = playable.GetInputCount();
        for (int i = 0; i < count; i++)
        {
            // The cast requires each input to be a ParticleEffectBehaviour playable, which the
            // track's clip type provides.
            var p = (ScriptPlayable<ParticleEffectBehaviour>)playable.GetInput(i);
            p.GetBehaviour().Controller = BindingController;
        }
    }
}
