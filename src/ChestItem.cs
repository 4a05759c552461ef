using System;
using System.Collections;
using com.torvinex.wolf.config;
using com.torvinex.wolf.commands;
using UnityEngine;

/// <summary>The chest shown in the chest dialog: opening plays its open animation, then reports it is open.</summary>
public class ChestItem : MonoBehaviour
{
    [SerializeField] private Animation openAnimation;
    [SerializeField] private float openDuration = 1.0f;

    public event Action OpenStarted;
    public event Action Opened;

    public RewardTO Reward { get; private set; }
    public ClientChestTemplate Chest { get; private set; }
    public bool IsOpening { get; private set; }
    public bool IsOpen { get; private set; }

    public void Setup(RewardTO reward, ClientChestTemplate chest)
    {
        Reward = reward;
        Chest = chest;
    }

    /// <summary>Opens the chest now; a chest already opening or open is left as it is.</summary>
    public void ForceOpen()
    {
        if (IsOpening || IsOpen)
        {
            return;
        }
        IsOpening = true;
        if (OpenStarted != null)
        {
            OpenStarted();
        }
        if (openAnimation)
        {
            openAnimation.Play();
        }
        Sound.PostEvent("chest_open", gameObject);
        StartCoroutine(FinishOpen());
    }

    IEnumerator FinishOpen()
    {
        yield return new WaitForSeconds(openDuration);
        IsOpening = false;
        IsOpen = true;
        if (Opened != null)
        {
            Opened();
        }
    }

    public void StopAllParticles()
    {
        foreach (var particles in GetComponentsInChildren<ParticleSystem>(true))
        {
            particles.Stop();
        }
    }
}
