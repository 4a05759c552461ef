/*
 * Samples the entity's health and centre every recFreq seconds into a queue capped at about
 * recLength seconds' worth of samples. When the effect is removed, the oldest sample, roughly
 * recLength seconds old, is restored.
 */
using System.Collections.Generic;
using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>
/// Records the entity's health and place; when the effect ends they are set back to how they were
/// the recording length ago.
/// </summary>
public class EntityTimeReverserEffect : EntityEffect
{
    private readonly TimeReverserEffect reverser;
    private readonly Queue<KeyValuePair<float, Vector3>> records = new Queue<KeyValuePair<float, Vector3>>();
    private float sinceRecord;

    public EntityTimeReverserEffect(EffectTemplate template) : base(template)
    {
        reverser = template.timeReverser;
    }

    public override void Tick(float deltaTime)
    {
        sinceRecord += deltaTime;
        if (sinceRecord >= Mathf.Max(0.05f, reverser.recFreq))
        {
            // Reset to 0 rather than reduced, so any leftover time is dropped.
            sinceRecord = 0f;
            records.Enqueue(new KeyValuePair<float, Vector3>(Status.Health, CenterPosition));
            // For example, recLength 3 with recFreq 0.5 keeps 6 samples, and the minimum is 1.
            int max = Mathf.Max(1, Mathf.CeilToInt(reverser.recLength / Mathf.Max(0.05f, reverser.recFreq)));
            while (records.Count > max)
            {
                records.Dequeue();
            }
        }
        base.Tick(deltaTime);
    }

    public override void OnRemoved()
    {
        base.OnRemoved();
        // Nothing is restored if the effect ends before its first sample or after the entity was
        // removed.
        if (records.Count > 0 && !entity.IsRemoved)
        {
            KeyValuePair<float, Vector3> oldest = records.Peek();
            if (reverser.reverseHealth)
            {
                // Health is only ever raised back, never lowered below its current value.
                Status.SetHealth(Mathf.Max(Status.Health, oldest.Key));
            }
            if (reverser.reversePos)
            {
                Position.SetCenterPosition(oldest.Value);
            }
        }
    }
}
