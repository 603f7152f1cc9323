/*
 * A Timeline behaviour that jitters the bound CameraController by writing a random x/y offset to
 * additionalPos every frame. On the first frame it caches the controller from the track binding,
 * along with its position. On pause it clears the offset and moves the controller back to that
 * cached position.
 */
using UnityEngine;
using UnityEngine.Playables;

public class CameraShakeBehaviour : PlayableBehaviour
{
    private CameraController cameraController;

    public float intensity;

    Vector3 initialiPos;

    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        if (cameraController == null)
        {
            cameraController = playerData as CameraController;
            initialiPos = cameraController.transform.position;
        }

        // Each axis falls within plus or minus intensity; for example, intensity 0.5 gives x and y
        // between -0.5 and 0.5, with z held at 0.
        var x = Random.Range(-1f, 1f) * intensity;
        var y = Random.Range(-1f, 1f) * intensity;
        
        cameraController.additionalPos = new Vector3(x, y, 0);
    }

    public override void OnBehaviourPause(Playable playable, FrameData info)
    {
        // If no frame was ever processed, there is no cached controller or position to restore.
        if (cameraController == null) return;
        cameraController.additionalPos = Vector3.zero;
        cameraController.transform.position = initialiPos;
    }
}
