/*
 * A repeatable pseudo-random generator that holds two 32-bit seeds. GetNext advances each seed
 * with a multiply-with-carry step on its low and high 16 bits, and every instance draw goes
 * through GetNext. State reads or restores both seeds, so a sequence can be saved and replayed.
 */
using System.Collections.Generic;
using UnityEngine;

public class SARandom
{
    protected const int accuracy = 10000;

    private int seed;
    private int seed2;

    public SARandom(params int[] state)
    {
        // Two or more values restore State directly, one value is used as a seed, and none seeds
        // with 1.
        int len = state.Length;
        if (len > 1)
        {
            State = state;
        }
        else if (len > 0)
        {
            SetSeed(state[0]);
        }
        else
        {
            SetSeed(1);
        }
    }

    public float Range(float min, float max)
    {
        float diff = max - min;

        return min + GetFloat() * diff;
    }

    public int Range(int min, int max)
    {
        int rand = GetNext();
        int diff = (max - min);

        // The result is min plus a nonnegative value modulo max minus min, so max is exclusive;
        // Range(0, 3) gives 0, 1 or 2.
        rand %= diff;

        return min + rand;
    }

    public bool Chance(float probability)
    {
        if (probability >= 1f)
        {
            return true;
        }

        if (probability <= 0f)
        {
            return false;
        }

        return probability >= GetFloat();
    }

    public float GetFloat()
    {
        float val = GetNext();
        // Keeping the last four decimal digits gives 0 to 0.9999 in steps of 0.0001.
        val %= accuracy;

        return val / accuracy;
    }

    public float Shake(float value, float delta)
    {
        return value + Range(-delta, delta);
    }

    public T PickOne<T>(IList<T> list) where T : class
    {
        if (list != null)
        {
            int count = list.Count;

            if (count > 0)
            {
                return list[Range(0, count)];
            }
        }

        return null;
    }

    public void SetSeed(int newSeed)
    {
        // A zero seed would stay zero under the step in GetNext, so it becomes 1; the first output
        // after seeding is thrown away.
        if (newSeed == 0)
        {
            newSeed = 1;
        }

        seed = newSeed;
        seed2 = newSeed * 5431 + 4397;

        GetNext();
    }

    protected virtual int GetNext()
    {
        seed = 36969 * (seed & 65535) + (seed >> 16);
        seed2 = 18000 * (seed2 & 65535) + (seed2 >> 16);

        int result = (seed << 16) + seed2;
        if (result < 0)
        {
            result *= -1;
        }

        return result;
    }

    public int[] State
    {
        get
        {
            return new int[] { seed, seed2 };
        }
        
        set
        {
            if (value.Length >= 2)
            {
                seed = value[0];
                seed2 = value[1];
            }
            else
            {
                Logger.Error(20002, "Invalid seed count");
            }
        }
    }

    public static float GetFloatFromSeed(int seed)
    {
        float val = GetNextFromSeed(seed);
        val %= accuracy;

        return val / accuracy;
    }

    /// <summary>
    /// Applies one step of the first stream to the given seed without touching any instance, so the
    /// same seed always gives the same float.
    /// </summary>
    private static int GetNextFromSeed(int seed)
    {
        seed = 36969 * (seed & 65535) + (seed >> 16);
        int result = (seed << 16);
        if (result < 0)
        {
            result *= -1;
        }

        return result;
    }
}
