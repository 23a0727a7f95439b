// Stand-in for the Unity engine: Random, a seedable pseudo-random source.
using System;

namespace UnityEngine
{
    public static class Random
    {
        // The whole generator state (xorshift128), kept so that Random.state can be saved and restored.
        [Serializable]
        public struct State
        {
            [SerializeField] int s0;
            [SerializeField] int s1;
            [SerializeField] int s2;
            [SerializeField] int s3;
            internal State(uint a, uint b, uint c, uint d) { s0 = (int)a; s1 = (int)b; s2 = (int)c; s3 = (int)d; }
            internal uint A { get { return (uint)s0; } }
            internal uint B { get { return (uint)s1; } }
            internal uint C { get { return (uint)s2; } }
            internal uint D { get { return (uint)s3; } }
        }

        static uint x, y, z, w;

        static Random() { InitState(Environment.TickCount); }

        public static void InitState(int seed)
        {
            uint s = (uint)seed;
            x = s;
            y = x * 1812433253u + 1u;
            z = y * 1812433253u + 1u;
            w = z * 1812433253u + 1u;
        }

        public static State state
        {
            get { return new State(x, y, z, w); }
            set { x = value.A; y = value.B; z = value.C; w = value.D; }
        }

        static uint Next()
        {
            uint t = x ^ (x << 11);
            x = y; y = z; z = w;
            w = w ^ (w >> 19) ^ t ^ (t >> 8);
            return w;
        }

        // In [0, 1], both ends included.
        public static float value { get { return (Next() & 0x7FFFFF) / 8388607f; } }

        // Float range: min and max both included.
        public static float Range(float min, float max) { return min + (max - min) * value; }
        // Int range: min included, max excluded (min when max <= min).
        public static int Range(int min, int max)
        {
            if (max <= min) return min;
            return min + (int)(Next() % (uint)(max - min));
        }
        public static float range(float min, float max) { return Range(min, max); }
        public static int range(int min, int max) { return Range(min, max); }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do { v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); } while (v.sqrMagnitude > 1f);
                return v;
            }
        }
        public static Vector2 insideUnitCircle
        {
            get
            {
                Vector2 v;
                do { v = new Vector2(Range(-1f, 1f), Range(-1f, 1f)); } while (v.sqrMagnitude > 1f);
                return v;
            }
        }
        public static Vector3 onUnitSphere
        {
            get
            {
                Vector3 v;
                do { v = insideUnitSphere; } while (v.sqrMagnitude < 1E-06f);
                return v.normalized;
            }
        }
        public static Quaternion rotation { get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); } }
    }
}
