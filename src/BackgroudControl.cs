/*
 * Shows one randomly chosen background at start, and pauses both particle systems while slow
 * motion is active and resumes them when it ends. It listens for slow motion only while enabled.
 */
using UnityEngine;

public class BackgroudControl : MonoBehaviour
{
    public GameObject[] backgrounds;
    [SerializeField]
    private ParticleSystem particle;
    [SerializeField]
    private ParticleSystem particle2;

    private void OnEnable()
    {
        EventManager.OnSlowMotionUseEvent += StopMotion;
    }

    private void OnDisable()
    {
        EventManager.OnSlowMotionUseEvent -= StopMotion;
    }

    void StopMotion(bool motion)
    {
        if(motion)
        {
            particle.Pause();
            particle2.Pause();
        }
        else
        {
            particle.Play();
            particle2.Play();
        }
    }

    void Start()
    {
        // Integer Random.Range excludes its upper bound, so the index runs from 0 to Length - 1
        // and each background can be picked.
        backgrounds[Random.Range(0, backgrounds.Length)].SetActive(true);
    }
}
