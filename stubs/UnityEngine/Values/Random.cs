// Stand-in for UnityEngine (Unity 5.x): Random, seeded with a fixed value so runs repeat.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random sRandom = new System.Random(0);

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
    }
}
