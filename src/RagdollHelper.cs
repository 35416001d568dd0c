/*
 * Swaps a live character for a pooled Ragdoll after a hard collision or a direct Raplace call. The
 * helper's own object stays inactive while the ragdoll plays. When the ragdoll raises
 * OnReturnModel, the helper moves back under the model's final position and reactivates.
 * StartDestroyed schedules a despawn that waits until the ragdoll's root bone is off screen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using Game.Enemy;
using Game.GlobalComponent;
using SpawnSystem;

public class RagdollHelper : MonoBehaviour
{
    public delegate void RagdollHelperHandler(RagdollHelper ragdollHelper);

    public event RagdollHelperHandler OnRaplace;

    public Transform Model;

    public Game.Character.CharacterController.HitEntity hitEntity;

    public RagdollOptions Options;

    public PetSystem.PetSkinHelper SkinHelper;

    [SerializeField] SpawnObject spawnObject;

    /// <summary>
    /// Minimum relative speed along the contact normal that turns a collision into a ragdoll.
    /// </summary>
    public float ImpulseThreshold = 10;

    private Ragdoll _currentRagdoll;

    public Ragdoll CurrentRagdoll
    {
        get
        {
            return _currentRagdoll;
        }
    }

    /// <summary>
    /// The model's offset from this object when it ragdolled, restored when the model returns.
    /// </summary>
    private Vector3 ModelPositionOffset;
    private Quaternion ModelRotationOffset;

    public void CollisionProcessing(Collision collision)
    {
        // For example, relative velocity (0, -12, 0) against normal (0, 1, 0) gives 12, which
        // exceeds the default 10.
        var impulse = Mathf.Abs(Vector3.Dot(collision.relativeVelocity, collision.contacts[0].normal));

        if (impulse > ImpulseThreshold)
        {
            Raplace(Game.Character.CharacterController.DamageType.Collision);
        }
    }

    /// <summary>
    /// The delay coroutine runs on whichever host is active: first the spawn object, then the
    /// ragdoll. Otherwise a delayed Invoke on this component is used.
    /// </summary>
    public void StartDestroyed(float time = 5f)
    {
        if (spawnObject.gameObject.activeInHierarchy)
        {
            spawnObject.StartCoroutine(DestroyFunction(time));
        }
        else if (_currentRagdoll != null && _currentRagdoll.gameObject.activeInHierarchy)
        {
            _currentRagdoll.StartCoroutine(DestroyFunction(time));
        }
        else
        {
            Invoke("DestroyInvoke", time);
        }
    }

    /// <summary>
    /// A ragdoll is built only when none is current. OnRaplace fires on every call that does not
    /// throw, including when already ragdolled. Any exception ends the call without raising it.
    /// </summary>
    public void Raplace(Game.Character.CharacterController.DamageType damageType, bool CanWakeUp = true, float wakeUpTime = -1f)
    {
        if (_currentRagdoll == null)
        {
            try
            {
                gameObject.SetActive(false);

                _currentRagdoll = PoolManager.Instance.GetFromPool<Ragdoll>(Options.GetRagdoll(damageType));
                ModelPositionOffset = Model.position - transform.position;
                ModelRotationOffset = Model.localRotation;

                if (CanWakeUp)
                {
                    // A zero or negative time selects the ragdoll's default.
                    if (wakeUpTime <= 0)
                    {
                        _currentRagdoll.SetDefaultWakeUpTimer();
                    }
                    else
                    {
                        _currentRagdoll.SetWakeUpTimer(wakeUpTime);
                    }
                }
                // Set after the timer, so a wake-up started by this setter uses the chosen time.
                _currentRagdoll.CanWakeUp = CanWakeUp;
                _currentRagdoll.SetHitEntity(hitEntity);

                _currentRagdoll.Model = Model;
                // Subscribed before Replace so the return event is never missed.
                _currentRagdoll.OnReturnModel += ReturnModelHandler;
                _currentRagdoll.Replace();

                if (SkinHelper != null)
                {
                    _currentRagdoll.SetSkin(SkinHelper);
                }
            }
            catch 
            {
                return;
            }
        }

        if (OnRaplace != null)
        {
            OnRaplace.Invoke(this);
        }
    }

    /// <summary>
    /// Events from other ragdolls are ignored. The model's world position is saved, this object is
    /// moved by the stored offset, and the model is put back. For example, offset (0, 1, 0) and
    /// model at (5, 1, 3) put this object at (5, 0, 3).
    /// </summary>
    void ReturnModelHandler(Ragdoll ragdoll)
    {
        if (ragdoll == _currentRagdoll)
        {
            ragdoll.OnReturnModel -= ReturnModelHandler;
            var pos = Model.position;
            transform.position = Model.position - ModelPositionOffset;
            Model.position = pos;
            Model.localRotation = ModelRotationOffset;
            PoolManager.Instance.ReturnToPool(_currentRagdoll);

            _currentRagdoll = null;

            gameObject.SetActive(true);
        }
    }

    IEnumerator DestroyFunction(float time = 5f)
    {
        yield return new WaitForSeconds(time);
        // Checks the ragdoll's root each frame and stops waiting once it leaves the main camera's
        // view.
        while (_currentRagdoll != null && PointVisible(_currentRagdoll.RootBone.transform.position))
        {
            yield return null;
        }

        DestroyInvoke();
    }

    void DestroyInvoke()
    {
        if (_currentRagdoll != null)
        {
            // ReturnModel raises OnReturnModel. When ReturnModelHandler is subscribed, it already
            // pools the ragdoll and clears the field, so the second block is skipped.
            _currentRagdoll.ReturnModel();
        }
        spawnObject.Despawn();

        if (_currentRagdoll != null)
        {
            PoolManager.Instance.ReturnToPool(_currentRagdoll);
            _currentRagdoll = null;
        }
    }

    bool PointVisible(Vector3 point)
    {
        // Viewport coordinates span 0 to 1 on screen, and z > 0 means in front of the camera. A
        // point exactly on an edge counts as not visible.
        Vector3 viewPort = Camera.main.WorldToViewportPoint(point);
         
        return viewPort.z > 0 && viewPort.x > 0 && viewPort.x < 1 && viewPort.y > 0 && viewPort.y < 1;
    }
}
