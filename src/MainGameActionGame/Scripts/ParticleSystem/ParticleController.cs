/*
 * Plays particles at a time set from outside by SetSimurateTime, as the timeline behaviour does,
 * and not by normal playback. Update re-simulates the first particle system to that time at frame
 * intervals read from limitedCurve. The Init overloads color every listed renderer.
 */
using UnityEngine;
using DG.Tweening;

[ExecuteAlways]
public class ParticleController : MonoBehaviour
{
    [SerializeField] private ParticleSystem[] particles;
    [SerializeField] private float currentTime;
    [SerializeField] private ParticleSystemRenderer[] rends;

    [SerializeField] private AnimationCurve limitedCurve;
    private int limitedInterval;

    public AnimationCurve LimitedCurve => limitedCurve;
    private int frameCount;

    public float Duration => particles[0].main.duration;

    void Update()
    {
        if (particles.Length == 0)
        {
            return;
        }

        frameCount++;
        // limitedInterval starts at 0, so the first Update simulates at once. The next interval
        // comes from the curve at currentTime / Duration; for example, time 1 over duration 2
        // evaluates the curve at 0.5, and a result of 3 waits three frames.
        if (limitedInterval <= frameCount)
        {
            limitedInterval = Mathf.RoundToInt(limitedCurve.Evaluate(currentTime / Duration));
            frameCount = 0;

            particles[0].Simulate(currentTime);
        }
    }

    public void Init(EffectColorSetting setting)
    {
        foreach (var r in rends)
        {
            // material gives each renderer its own instance, whereas the other overload writes
            // sharedMaterial and changes every renderer using that asset; the two also set
            // different emission property names.
            r.material.SetColor(Shader.PropertyToID("_Color"), setting.OverColor);
            r.material.SetColor(Shader.PropertyToID("_Emission"), setting.EmissionColor);
        }
    }

    public void Init(Color mainColor, Color emissionColor)
    {
        // Activating the object here lets a timeline clip start make the effect visible; End hides
        // it again.
        gameObject.SetActive(true);
        foreach (var r in rends)
        {
            r.sharedMaterial.SetColor(Shader.PropertyToID("_Color"), mainColor);
            r.sharedMaterial.SetColor(Shader.PropertyToID("_EmissionColor"), emissionColor);
        }
    }

    public void End()
    {
        gameObject.SetActive(false);
    }

    public void SetSimurateTime(float time)
    {
        currentTime = time;
    }
}
