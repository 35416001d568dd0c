/*
 * Pools component instances per prefab. GetFromPool pops a live free instance of that prefab or
 * instantiates a new one, records the new one's prefab, and activates the result either way;
 * ReturnToPool deactivates an instance and pushes it onto its prefab's stack. Awake sets the
 * static Instance that SpawnObject.Despawn calls.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.GlobalComponent
{
    /// <summary>
    /// Keeps instances given back, per prefab, and hands them out again before making new ones.
    /// </summary>
    public class PoolManager : MonoBehaviour
    {
        public static PoolManager Instance { get; private set; }

        /// <summary>
        /// Only instances listed here are ever pooled.
        /// </summary>
        private Dictionary<Component, Component> prefabOfInstance = new Dictionary<Component, Component>();
        private Dictionary<Component, Stack<Component>> freeInstances = new Dictionary<Component, Stack<Component>>();

        void Awake()
        {
            Instance = this;
        }

        public T GetFromPool<T>(T prefab) where T : Component
        {
            T result = null;
            Stack<Component> free;

            if (freeInstances.TryGetValue(prefab, out free))
            {
                // Skips instances destroyed while they were pooled.
                while (result == null && free.Count > 0)
                    result = free.Pop() as T;
            }

            if (result == null)
            {
                result = Object.Instantiate(prefab);
                prefabOfInstance[result] = prefab;
            }

            result.gameObject.SetActive(true);
            return result;
        }

        public void ReturnToPool(Component obj)
        {
            obj.gameObject.SetActive(false);

            Component prefab;
            // Objects not made by GetFromPool are only deactivated.
            if (!prefabOfInstance.TryGetValue(obj, out prefab))
                return;

            Stack<Component> free;
            if (!freeInstances.TryGetValue(prefab, out free))
            {
                free = new Stack<Component>();
                freeInstances.Add(prefab, free);
            }

            // A second return of the same instance is ignored, so it cannot be handed out twice.
            if (!free.Contains(obj))
                free.Push(obj);
        }
    }
}
