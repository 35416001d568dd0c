using Game.GlobalComponent;
using UnityEngine;

namespace SpawnSystem
{
    /// <summary>
    /// Something spawned from the pool; Despawn gives it back.
    /// </summary>
    public class SpawnObject : MonoBehaviour
    {
        public void Despawn()
        {
            PoolManager.Instance.ReturnToPool(this);
        }
    }
}
