using System.Collections.Generic;
using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>One possible reward floating along the chest dialog's path; reused once it reaches the end.</summary>
public class ChestContents : MonoBehaviour
{
    [SerializeField] private ResourceAmountSymbol symbol;

    private List<Transform> path;
    private float duration;
    private float elapsed;
    private bool moving;

    public BaseReward Reward { get; private set; }

    public bool IsAvailable()
    {
        return !moving;
    }

    /// <summary>Shows the reward; false when it cannot be shown (no reward).</summary>
    public bool SetContent(BaseReward reward, bool isVideo)
    {
        if (reward == null)
        {
            return false;
        }
        Reward = reward;
        if (symbol)
        {
            symbol.SetReward(reward);
        }
        return true;
    }

    public void StartOnPath(List<Transform> path, float duration)
    {
        this.path = path;
        this.duration = duration > 0f ? duration : 1f;
        elapsed = 0f;
        moving = path != null && path.Count > 0;
        gameObject.SetActive(moving);
        Place();
    }

    public void FastForward(float seconds)
    {
        elapsed += seconds;
        Place();
    }

    public void Disappear()
    {
        moving = false;
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (moving)
        {
            elapsed += Time.deltaTime;
            Place();
        }
    }

    /// <summary>Positions along the path's points by the share of the duration gone; done at the end.</summary>
    void Place()
    {
        if (!moving)
        {
            return;
        }
        float t = elapsed / duration;
        if (t >= 1f || path.Count == 1)
        {
            transform.position = path[path.Count - 1].position;
            if (t >= 1f)
            {
                Disappear();
            }
            return;
        }
        float scaled = t * (path.Count - 1);
        int index = (int)scaled;
        transform.position = Vector3.Lerp(path[index].position, path[index + 1].position, scaled - index);
    }
}
