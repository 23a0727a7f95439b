/*
 * Keeps one linear congruential random sequence per string ID in a shared static dictionary. Every
 * caller using the same ID advances the same sequence, so results repeat only when seeds and call
 * order repeat. An unknown ID starts from seed 1, SetSeed overwrites it, and the Range helpers
 * build on RandInt.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine;

public class CombatRandom
{
    //Random for stuff
    public static Dictionary<string, uint> seedsDictionary = new Dictionary<string, uint>();

    public static int RandInt(string ID, string context)
    {
        uint seed;

        if (seedsDictionary.ContainsKey(ID))
        {
            seedsDictionary.TryGetValue(ID, out seed);
        }
        else
        {
            seed = 1;
        }

        // uint arithmetic wraps modulo 2^32. From seed 1 this gives 1103527590, and
        // 1103527590/65536 = 16838, so a fresh ID first returns 16838.
        seed = 1103515245 * seed + 12345;
        seedsDictionary[ID] = seed;

        // Return a value between 0 and 32767
        int next = (int)(seed / 65536) % 32768;

        if (string.IsNullOrEmpty(context))
            context = "empty";

        return (next);
    }

    public static float RandFloat(string ID, string context)
    {
        float r = RandInt(ID, context);
        // Dividing by 32767 makes 1.0 reachable, so the float Range can return max itself.
        return (r / 32767);
    }

    public static int Range(string ID, int min, int max, string context)
    {
        int r;

        if (min != max)
        {
            r = RandInt(ID, context);
            // For min < max this gives min..max-1; equal bounds return min without advancing the
            // seed.
            r = r % (max - min) + min;

        }
        else
            return min;

        return r;
    }

    public static float Range(string ID, float min, float max, string context)
    {
        float r;

        if (min != max)
        {
            r = RandFloat(ID, context);
            r *= max - min;
            r += min;
        }
        else
            return min;

        return r;
    }

    public static void SetSeed(string ID, uint seed, string context)
    {
        if (seedsDictionary.ContainsKey(ID))
        {
            seedsDictionary[ID] = seed;
        }
        else
        {
            seedsDictionary.Add(ID, seed);
        }
    }

    public static ulong GetSeed(string ID)
    {
        uint result;

        if (seedsDictionary.ContainsKey(ID))
        {
            result = seedsDictionary[ID];
        }
        else
        {
            // Inserting 1 matches RandInt's default, so reading a seed does not shift the
            // sequence.
            result = 1;

            seedsDictionary.Add(ID, result);
        }

        return result;
    }
}
