// Stands in for UnityEngine.Random.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random _random = new System.Random();

        /// <summary>
        /// Lies in [0, 1) here; Unity's value can also be exactly 1.
        /// </summary>
        public static float value => (float)_random.NextDouble();

        public static Vector2 insideUnitCircle
        {
            get
            {
                float radius = Mathf.Sqrt(value);
                float angle = value * 2f * Mathf.PI;
                return new Vector2(radius * Mathf.Cos(angle), radius * Mathf.Sin(angle));
            }
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            return minInclusive < maxExclusive ? _random.Next(minInclusive, maxExclusive) : minInclusive;
        }
    }
}
