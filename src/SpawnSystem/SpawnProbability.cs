using System;
using System.Collections.Generic;

namespace SpawnSystem
{
    [Serializable]
    public class SpawnProbability
    {
        public SpawnObject SpawnObject;
        public float Probability;

        /// <summary>
        /// Scales the probabilities so they sum to 100; leaves them alone when they sum to 0.
        /// </summary>
        public static void Normalize(List<SpawnProbability> list)
        {
            float sum = 0f;
            foreach (var item in list)
                sum += item.Probability;

            if (sum == 0f)
                return;

            foreach (var item in list)
                item.Probability = item.Probability * 100f / sum;
        }
    }
}
