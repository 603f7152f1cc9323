using UnityEngine;
using UnityEngine.Playables;

public class CameraShakeBehaviour : PlayableBehaviour
{
    private CameraController battleRenderEffect;

    public float intensity;

    Vector3 initialiPos;

    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        if (battleRenderEffect == null)
        {
            battleRenderEffect = playerData as CameraController;
            initialiPos = battleRenderEffect.transform.position;
        }

        var x = Random.Range(-1f, 1f) * intensity;
        var y = Random.Range(-1f, 1f) * intensity;
        
        battleRenderEffect.additionalPos = new Vector3(x, y, 0);
    }

    public override void OnBehaviourPause(Playable playable, FrameData info)
    {
        if (battleRenderEffect == null) return;
        battleRenderEffect.additionalPos = Vector3.zero;
        battleRenderEffect.transform.position = initialiPos;
    }
}
