// Stand-in for UnityEngine's Random.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random _random = new System.Random();

        /// <summary>Reseeds the generator, so the sequence that follows repeats.</summary>
        public static void InitState(int seed) { _random = new System.Random(seed); }

        /// <summary>A value in [min, max); min when max is not above min.</summary>
        public static int Range(int min, int max) => max > min ? _random.Next(min, max) : min;

        /// <summary>A value in [min, max], both ends included.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;

        public static float value => (float)(_random.Next(0, 16777217) / 16777216.0);
    }
}
