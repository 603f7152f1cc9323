/*
 * Switches which camera is live. Each Change call replaces a temporary post-process volume that
 * turns motion blur off, hides the previous controller's object and shows the target's. It can
 * also apply an effect setting to the target and swap the shared volume's profile.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;

public class CameraChanger
{
    public CameraController currentCameraController { get; private set; }

    public PostProcessVolume PostProcessVolume { get; private set; }

    private PostProcessVolume quickVolume;

    public CameraChanger(PostProcessVolume postProcessVolume)
    {
        PostProcessVolume = postProcessVolume;
    }

    public void Change(CameraController target, RenderEffectSetting effectSetting = null, PostProcessProfile postProcessProfile = null)
    {
        MotionBlur motion = ScriptableObject.CreateInstance<MotionBlur>();
        motion.enabled.Override(false);
        // The previous quick volume is destroyed before a new one is created, so only one
        // blur-disabling volume is kept at a time.
        RuntimeUtilities.DestroyVolume(quickVolume, true, true);
        quickVolume = PostProcessManager.instance.QuickVolume(LayerMask.NameToLayer("PostProcess"), 1, motion);

        if (currentCameraController != null)
        {
            currentCameraController.gameObject.SetActive(false);
        }

        target.gameObject.SetActive(true);
        currentCameraController = target;

        if (effectSetting != null)
        {
            currentCameraController.SetUp(effectSetting);
        }

        if (postProcessProfile != null)
        {
            // Reassigns only when the profile actually differs, so a repeated call with the same
            // profile leaves the volume untouched.
            if (PostProcessVolume.profile != postProcessProfile)
            {
                PostProcessVolume.profile = postProcessProfile;
            }
        }
    }
}
