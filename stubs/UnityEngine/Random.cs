// Stand-in for Unity's Random: not the engine.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random _random = new System.Random();

        public static void InitState(int seed)
        {
            _random = new System.Random(seed);
        }

        // Both ends inclusive.
        public static float Range(float min, float max)
        {
            return min + (max - min) * (_random.Next(0, int.MaxValue) / (float)(int.MaxValue - 1));
        }

        // max exclusive.
        public static int Range(int min, int max)
        {
            return _random.Next(min, max);
        }
    }
}
