/*
 * Holds a local bounding box and a weighted list of spawnable objects from which one is picked at
 * random by percentage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace SpawnSystem
{
    public class SpawnArea : MonoBehaviour
    {
        [SerializeField] private Bounds _bounds;
        [SerializeField] private List<SpawnProbability> _spawnObjects;


        /// <summary>
        /// Returns the list as stored unless normalizedSpawnObjects is set, in which case it is
        /// normalized first.
        /// </summary>
        public IEnumerable<SpawnProbability> SpawnProbabilities
        {
            get
            {
                if (normalizedSpawnObjects)
                {
                    SpawnProbability.Normalize(_spawnObjects);
                }

                return _spawnObjects;
            }
        }

        /// <summary>
        /// Draws a value from 0 to 100 and subtracts each weight until the value goes negative.
        /// With weights 30, 50, 20 and a draw of 45: 45 - 30 = 15, then 15 - 50 = -35, so the
        /// second entry is picked. If the weights run out first or the picked entry has no object,
        /// the fallback takes the non-null entry with the highest probability, and the earlier
        /// entry wins ties.
        /// </summary>
        public SpawnObject GeRandomtSpawnObject()
        {
            var probability = UnityEngine.Random.Range(0f, 100f);
            SpawnObject result = null;

            foreach (var spawnProbability in SpawnProbabilities)
            {
                probability -= spawnProbability.Probability;

                if (probability < 0)
                {
                    result = spawnProbability.SpawnObject;
                    break;
                }
            }

            if (result == null)
            {
                probability = -1f;
                foreach (var spawnProbability in SpawnProbabilities)
                {
                    if (spawnProbability.SpawnObject != null)
                    {
                        if (result == null || spawnProbability.Probability > probability)
                        {
                            result = spawnProbability.SpawnObject;
                            probability = spawnProbability.Probability;
                        }
                    }
                }
            }

            return result;
        }

        private static Color drawWireColor = Color.blue;
        private static Color drawSideColor = new Color(0,0,1,0.3f);

        public Bounds Bounds { get { return _bounds; } }

        bool normalizedSpawnObjects = false;

        /// <summary>
        /// Removes entries with no object before normalizing. The index steps back after each
        /// removal so the next entry is not skipped.
        /// </summary>
        [ContextMenu("Normalize")]
        void Normalize()
        {
            for (int i = 0; i < _spawnObjects.Count; i++)
            {
                if (_spawnObjects[i].SpawnObject == null)
                {
                    _spawnObjects.RemoveAt(i);
                    i--;
                }
            }

            SpawnProbability.Normalize(_spawnObjects);
        }

        private void OnDrawGizmosSelected()
        {
            Gizmos.color = drawWireColor;
            // The box is offset by the object's position only; rotation and scale are not applied.
            Gizmos.DrawWireCube(_bounds.center + transform.position, _bounds.size);

            Gizmos.color = drawSideColor;
            Gizmos.DrawCube(_bounds.center + transform.position, _bounds.size);
        }
    }
}
