/*
 * Destroys its GameObject once the attached particle system is no longer alive, if autoDestroy is
 * set.
 */
using UnityEngine;

public class ParticleSystemControl : MonoBehaviour {

    public bool playOnEnable = true;
    public bool autoDestroy = false;

    private ParticleSystem sys;

    /// <summary>
    /// Tracks enabled state so LateUpdate checks only while enabled.
    /// </summary>
    private bool isEnable = false;

    void OnEnable()
    {
        isEnable = true;
    }
    void OnDisable()
    {
        isEnable = false;
    }

    void Awake()
    {
        sys = GetComponent<ParticleSystem>();
    }

    void LateUpdate()
    {
        if (!isEnable) return;
        if (!sys.IsAlive())
            if (autoDestroy)
                Destroy(gameObject);
    }

}
