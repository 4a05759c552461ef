using UnityEngine;

/// <summary>Measures the frame rate over real time for the whole app run; read by debug displays and reports.</summary>
public class FpsRecorder : MonoBehaviour
{
    private const float PERIOD = 5f;

    /// <summary>Frames per second over the last full period.</summary>
    public static float Fps { get; private set; }

    private float start;
    private int frames;

    void Start()
    {
        start = Time.realtimeSinceStartup;
        frames = 0;
    }

    void Update()
    {
        frames++;
        float elapsed = Time.realtimeSinceStartup - start;
        if (elapsed >= PERIOD)
        {
            Fps = frames / elapsed;
            start = Time.realtimeSinceStartup;
            frames = 0;
        }
    }
}
