/*
 * A Timeline clip asset that copies its serialized shake intensity into a new CameraShakeBehaviour
 * when the graph is built.
 */
using UnityEngine;
using UnityEngine.Playables;


public class CameraShakeAsset : PlayableAsset
{
    [SerializeField]
    float intensity;

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        var playable = ScriptPlayable<CameraShakeBehaviour>.Create(graph);
        playable.GetBehaviour().intensity = intensity;
        return playable;
    }
}
