// Stand-in for UnityEngine.Random (the engine is absent here): real pseudo-random numbers, seedable.
using System;

namespace UnityEngine
{
    public static class Random
    {
        // One generator for everything, so InitState makes a whole run repeatable.
        private static System.Random s_Rng = new System.Random();

        public static void InitState(int seed)
        {
            s_Rng = new System.Random(seed);
        }

        // Uniform in [0, 1].
        public static float value
        {
            get { return (float)(s_Rng.Next(0, 16777217) / 16777216.0); }
        }

        // Uniform between min and max, both ends included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // Uniform over min .. max - 1; min when the range is empty. If max < min it runs max + 1 .. min.
        public static int Range(int min, int max)
        {
            if (min < max)
            {
                return s_Rng.Next(min, max);
            }
            if (min > max)
            {
                return min - s_Rng.Next(0, min - max);
            }
            return min;
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (p.sqrMagnitude <= 1f)
                    {
                        return p;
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
                    Vector2 p = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                    if (p.x * p.x + p.y * p.y <= 1f)
                    {
                        return p;
                    }
                }
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                // Normalising a point taken uniformly from the ball gives a uniform direction.
                while (true)
                {
                    Vector3 p = insideUnitSphere;
                    float sqr = p.sqrMagnitude;
                    if (sqr > 1e-6f)
                    {
                        return p / (float)Math.Sqrt(sqr);
                    }
                }
            }
        }

        // Uniformly distributed rotation.
        public static Quaternion rotation
        {
            get
            {
                // Shoemake's method: three uniform numbers map to a uniform unit quaternion.
                double u1 = s_Rng.NextDouble();
                double u2 = s_Rng.NextDouble() * 2.0 * Math.PI;
                double u3 = s_Rng.NextDouble() * 2.0 * Math.PI;
                double a = Math.Sqrt(1.0 - u1);
                double b = Math.Sqrt(u1);
                return new Quaternion((float)(a * Math.Sin(u2)), (float)(a * Math.Cos(u2)), (float)(b * Math.Sin(u3)), (float)(b * Math.Cos(u3)));
            }
        }
    }
}
