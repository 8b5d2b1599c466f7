/*
 * Plays or stops a particle effect and two audio sources on OnSlowMotionUseEvent, and mutes both
 * sources whenever the SFX setting is off.
 */
using UnityEngine;

public class StopTimeEffectAnimation : MonoBehaviour
{
    [SerializeField]
    private AudioSource backBass;
    [SerializeField]
    private AudioSource source;
    [SerializeField]
    private ParticleSystem particle;
    private void Awake()
    {
        // Replaces the inspector value with this object's AudioSource; Awake runs before OnEnable,
        // so the saved SFX state is applied before any event arrives.
        backBass = GetComponent<AudioSource>();
        ChangeSFX_State(PrefsManager.SFX);
    }
    private void OnEnable()
    {
        EventManager.OnSFXstateChange += ChangeSFX_State;
        EventManager.OnSlowMotionUseEvent += StopMotion;
    }
    private void OnDisable()
    {
        EventManager.OnSFXstateChange -= ChangeSFX_State;
        EventManager.OnSlowMotionUseEvent -= StopMotion;
    }

    void StopMotion(bool motion)
    {
        if (motion)
        {
            particle.Play();
            backBass.Play();
            source.Play();
        }
        else
        {
            particle.Stop();
            backBass.Stop();
            source.Stop();
        }
    }
    private void ChangeSFX_State(bool newState)
    {
        source.mute = !newState;
        backBass.mute = !newState;
    }
}
