// Stand-in for the Unity engine (UnityEngine.Random): a seedable xorshift128 generator shared by the game.
namespace UnityEngine
{
    /// <summary>
    /// The engine's global random numbers. InitState(seed) makes the sequence repeatable.
    /// </summary>
    public static class Random
    {
        static uint s0, s1, s2, s3;

        static Random()
        {
            InitState(System.Environment.TickCount);
        }

        /// <summary>Seeds the generator; the same seed gives the same sequence.</summary>
        public static void InitState(int seed)
        {
            // Spread the seed over the four state words (a linear congruential step each).
            s0 = (uint)seed;
            s1 = s0 * 1812433253u + 1u;
            s2 = s1 * 1812433253u + 1u;
            s3 = s2 * 1812433253u + 1u;
        }

        static uint Next()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1;
            s1 = s2;
            s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        /// <summary>A float in 0..1, both ends included.</summary>
        public static float value
        {
            get { return (Next() & 0x7FFFFFu) / 8388607f; }
        }

        /// <summary>A float in min..max, both ends included.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        /// <summary>An int in min..max-1 (max excluded); min when max equals min.</summary>
        public static int Range(int min, int max)
        {
            if (min == max)
            {
                return min;
            }
            if (max < min)
            {
                return max + 1 + (int)(Next() % (uint)(min - max));
            }
            return min + (int)(Next() % (uint)(max - min));
        }
    }
}
