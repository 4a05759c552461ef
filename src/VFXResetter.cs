using UnityEngine;

/// <summary>
/// makes sure that a particle system always starts at 0 time when its enabled
/// </summary>
public sealed class VFXResetter : MonoBehaviour
{
    /// <summary>
    /// Emitters are collected once in Awake; ones added later are not reset.
    /// </summary>
    private ParticleSystem[] emitters;
    
    private void Awake()
    {
        emitters = GetComponentsInChildren<ParticleSystem>();
    }
    
    private void OnEnable()
    {
        foreach (var ps in emitters)
        {
            // Destroyed child systems compare equal to null and are skipped.
            if (ps != null)
            {
                // Rewinding to 0 before Play makes a re-enabled effect start from the beginning
                // rather than resume.
                ps.time = 0;
                ps.Play();
            }
        }
    }
}
