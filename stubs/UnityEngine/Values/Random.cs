// Stand-in for UnityEngine (Unity 5.x): Random, seeded with a fixed value so runs repeat.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random sRandom = new System.Random(0);

        // Restarts the sequence (the host or tests may call it for a repeatable run).
        public static void InitState(int seed)
        {
            sRandom = new System.Random(seed);
        }

        public static float value { get { return (float)sRandom.NextDouble(); } }

        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)sRandom.NextDouble();
        }

        // Max is exclusive; an empty range gives min, as in Unity.
        public static int Range(int min, int max)
        {
            return max > min ? sRandom.Next(min, max) : min;
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    float sq = v.sqrMagnitude;
                    if (sq > 1E-06f && sq <= 1f)
                    {
                        return v / Mathf.Sqrt(sq);
                    }
                }
            }
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f)
                    {
                        return v;
                    }
                }
            }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    Vector2 v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f)
                    {
                        return v;
                    }
                }
            }
        }
    }
}
