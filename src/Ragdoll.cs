/*
 * Swaps an animated character model for this physics-driven copy and later swaps it back. Model
 * pairs each model transform with a same-named ragdoll bone, and the pairs are rebuilt whenever
 * Model changes, so Model must be assigned before Replace. Replace copies the model's pose onto
 * the bones, hides the model, frees the rigidbodies and may start a timed wake-up coroutine. The
 * wake-up stands the root upright, snapshots the bone poses, makes the bodies kinematic and
 * enables the animator. LateUpdate then blends the animated pose back toward that snapshot. Once
 * isIdle turns true, ReturnModel copies the bones back onto the model and raises OnReturnModel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Game.Character;
using Game.Enemy;

public class Ragdoll : MonoBehaviour
{

    public delegate void RagdollHandler(Ragdoll ragdoll);

    public event RagdollHandler OnReturnModel;

    [SerializeField] Animator animator;
    [SerializeField] PetSystem.PetSkinHelper skinHelper;
    [SerializeField] Transform BalanceAnchor;
    [SerializeField] Transform _rootBone;

    /// <summary>
    /// Fallback delay in seconds, used when no wake-up time has been set or a negative one is
    /// given.
    /// </summary>
    [SerializeField] float defaultWakeUpTime = 5f;
    private bool _canWakeUp = true;
    /// <summary>
    /// -1 means "not set"; the WakeUpTime getter replaces it with the default on first read.
    /// </summary>
    private float _wakeUpTime = -1f;

    /// <summary>
    /// Negative values fall back to the default, so setting -1 reads back as defaultWakeUpTime.
    /// Zero is kept, which makes the timed wake-up start with no delay.
    /// </summary>
    public float WakeUpTime
    {
        get
        {
            if (_wakeUpTime < 0)
            {
                _wakeUpTime = defaultWakeUpTime;
            }

            return _wakeUpTime;
        }
        set
        {
            if (value < 0)
            {
                _wakeUpTime = defaultWakeUpTime;
            }
            else 
            {
                _wakeUpTime = value;
            }
        }
    }

    /// <summary>
    /// Length in seconds of the blend from the snapshot pose to the animator's pose.
    /// </summary>
    private float _blendTime = 0.1f;
    /// <summary>
    /// Absolute Time.time at which the blend ends; it is set by WakeUpFunction.
    /// </summary>
    private float _animationTime = -1f;
    
    private Game.Enemy.RagdollState CurrentState = Game.Enemy.RagdollState.Ragdolled;

    /// <summary>
    /// True from Replace until ReturnModel.
    /// </summary>
    private bool _replaceStatus = false;

    private IList<RagdollPair> pairs = new List<RagdollPair>();
    private IList<BodyPartDamageReciever> damageRecievers = new List<BodyPartDamageReciever>();

    public Transform RootBone { get { return _rootBone; } }

    public bool ReplaceStatus { get { return _replaceStatus; } private set { _replaceStatus = value; } }

    public void SetSkin(PetSystem.PetSkinHelper skinHelper)
    {
        if (this.skinHelper != null)
        {
            this.skinHelper.PutOn(skinHelper);
        }
    }

    /// <summary>
    /// Setting true starts the timed wake-up only when none is running, so Replace's own check then
    /// does not start a second one. Setting false does not stop a wake-up that is already running.
    /// </summary>
    public bool CanWakeUp { get { return _canWakeUp; } set { _canWakeUp = value; if (_canWakeUp && WakeUpCoroutine == null) { WakeUpCoroutine = StartCoroutine(WakeUpLongFunction());} } }

    private Transform _model;
    /// <summary>
    /// Only a different transform rebuilds the pairs; reassigning the same model keeps the current
    /// list.
    /// </summary>
    public Transform Model { get { return _model; } 
        set 
        { 
            if (_model != value) 
            { 
                _model = value; 
                UpdatePairs(); 
            } 
        } 
    }

    /// <summary>
    /// Every child rigidbody, collected once in Awake; it is switched between kinematic and
    /// simulated as a whole.
    /// </summary>
    IList<Rigidbody> rigidbodies;

    /// <summary>
    /// Local pose snapshot taken when the get-up starts and read by LateUpdate during the blend.
    /// </summary>
    private IList<BodyPart> ragdollParts = new List<BodyPart>();

    /// <summary>
    /// Handle of the running wake-up coroutine, or null when none runs; it stops a second wake-up
    /// from starting.
    /// </summary>
    Coroutine WakeUpCoroutine;

    private Vector3 deltaPos;
    private Quaternion deltaRotation;
    private Vector3 localPos;
    private Quaternion localRot;

    /// <summary>
    /// True when the anchor's right axis points downward in world space, for example right.y =
    /// -0.7, and it selects the RightUp get-up.
    /// </summary>
    private bool BalanceOnRightSide { get { return BalanceAnchor.right.y < 0; } }

    class BodyPart
    {
        public Transform Transform;
        public Vector3 StoredPosition;
        public Quaternion StoredRotation;
    }

    struct RagdollPair
    {
        public Transform Origin;
        public Transform Bone;

        public RagdollPair(Transform origin, Transform bone)
        {
            Origin = origin;
            Bone = bone;
        }
    }

    /// <summary>
    /// Copies the bones' world poses back onto the model so the model resumes where the body came
    /// to rest. The copy must happen before the model is shown.
    /// </summary>
    public void ReturnModel()
    {
        foreach (var pair in pairs)
        {
            InvCopyTransformParam(pair);
        }

        // Deactivating this object stops the coroutines running on it, so the handle is cleared
        // next to let a later Replace or CanWakeUp start a new wake-up.
        gameObject.SetActive(false);
        WakeUpCoroutine = null;
        Model.gameObject.SetActive(true);

        ReplaceStatus = false;

        if (OnReturnModel != null)
        {
            OnReturnModel.Invoke(this);
        }
    }

    /// <summary>
    /// Poses are copied before the ragdoll is shown so it appears exactly where the model stood.
    /// Layers are not copied.
    /// </summary>
    public void Replace()
    {
        foreach (var pair in pairs)
        {
            CopyTransformParam(pair);
        }

        Model.gameObject.SetActive(false);
        animator.enabled = false;

        // Resets the idle flag so a new wake-up waits for a fresh idle signal instead of returning
        // at once.
        isIdle = false;
        OnAllRigibodies();

        // Activation runs OnEnable, which resets the state to Ragdolled.
        gameObject.SetActive(true);
        ReplaceStatus = true;

        if (CanWakeUp && WakeUpCoroutine == null)
        {
            WakeUpCoroutine = StartCoroutine(WakeUpLongFunction());
        }
    }

    /// <summary>
    /// Cancels any pending timed wake-up and begins getting up at once, with no delay.
    /// </summary>
    public void WakeUp()
    {
        if (WakeUpCoroutine != null)
        {
            StopCoroutine(WakeUpCoroutine);
        }

        WakeUpCoroutine = StartCoroutine(WakeUpShortFunction());
    }

    public void SetWakeUpTimer(float time)
    {
        WakeUpTime = time;
    }

    public void SetDefaultWakeUpTimer()
    {
        WakeUpTime = defaultWakeUpTime;
    }

    /// <summary>
    /// Points every body part's damage receiver at the given entity.
    /// </summary>
    public void SetHitEntity(Game.Character.CharacterController.HitEntity hitEntity)
    {
        foreach (var part in damageRecievers)
        {
            part.RerouteEntity = hitEntity;
        }
    }

    const string LeftUpKey = "LeftUp";
    const string RightUpKey = "RightUp";

    int LeftUpHash;
    int RightUpHash;

    protected void Awake()
    {
        LeftUpHash = Animator.StringToHash(LeftUpKey);
        RightUpHash = Animator.StringToHash(RightUpKey);

        // Each rigidbody gets exactly one receiver in the list; one is added to the rigidbody's
        // object when it has none.
        rigidbodies = gameObject.GetComponentsInChildren<Rigidbody>();
        damageRecievers.Clear();
        BodyPartDamageReciever damageReciever = null;
        foreach (var part in rigidbodies)
        {
            damageReciever = part.GetComponent<BodyPartDamageReciever>();

            if (damageReciever == null)
            {
                damageReciever = part.gameObject.AddComponent<BodyPartDamageReciever>();
            }

            if (damageReciever != null)
            {
                damageRecievers.Add(damageReciever);
            }
        }
    }

    private void OnEnable()
    {
        animator.enabled = false;
        OnAllRigibodies();

        CurrentState = Game.Enemy.RagdollState.Ragdolled;
    }

    /// <summary>
    /// Runs after animation, so the blend overrides the animator's pose. The ratio falls from 1 to
    /// 0 over _blendTime. For example, with 0.05 s left of 0.1 s the ratio is 0.5, so each bone
    /// moves halfway from its animated pose toward the snapshot. After the end time the state
    /// becomes Animated and only the animator drives the bones.
    /// </summary>
    private void LateUpdate()
    {
        if (CurrentState == Game.Enemy.RagdollState.BlendToAnim)
        {
            if (Time.time < _animationTime)
            {
                var jointRatio = Mathf.Clamp01((_animationTime - Time.time) / _blendTime);

                foreach (var part in ragdollParts)
                {
                    part.Transform.localPosition = Vector3.Lerp(part.Transform.localPosition, part.StoredPosition, jointRatio);
                    part.Transform.localRotation = Quaternion.Slerp(part.Transform.localRotation, part.StoredRotation, jointRatio);
                }
            }
            else
            {
                CurrentState = Game.Enemy.RagdollState.Animated;
            }
        }
    }

    private void UpdatePairs()
    {
        // Rebuilt from scratch; a null model leaves the list empty.
        pairs.Clear();

        if (Model != null)
        {
            FindPair(Model, transform, ref pairs);
        }
    }

    /// <summary>
    /// Depth-first walk of the model hierarchy. Each child is matched by name among the ragdoll
    /// node's direct children. A child with no match is skipped together with its whole subtree.
    /// </summary>
    static void FindPair(Transform origin, Transform ragdoll, ref IList<RagdollPair> RagdollPairs)
    {
        RagdollPairs.Add(new RagdollPair(origin, ragdoll));

        {
            var i = origin.childCount;
            Transform m, k;
            for (int j = 0; j < i; j++)
            {
                m = origin.GetChild(j);
                k = ragdoll.Find(m.name);    
                if (k != null)
                {
                    FindPair(m, k, ref RagdollPairs);
                }
            }
        }
    }

    /// <summary>
    /// Reverse direction: the ragdoll bone's pose is written onto the model transform.
    /// </summary>
    private void InvCopyTransformParam(Ragdoll.RagdollPair pair)
    {
        CopyTransformParam(pair.Bone, pair.Origin, false);
    }

    private void CopyTransformParam(Ragdoll.RagdollPair pair, bool layerModify = false)
    {
        CopyTransformParam(pair.Origin, pair.Bone, layerModify);
    }

    /// <summary>
    /// Position and rotation are copied in world space, but scale is copied as localScale.
    /// </summary>
    private void CopyTransformParam(Transform origin, Transform copy, bool layerModify = false)
    {
        copy.position = origin.position;
        copy.rotation = origin.rotation;
        copy.localScale = origin.localScale;
        if (layerModify)
        {
            copy.gameObject.layer = origin.gameObject.layer;
        }
    }

    private void OffAllRigibodies()
    {
        foreach (var rig in rigidbodies)
        {
            rig.isKinematic = true;
        }
    }

    private void OnAllRigibodies()
    {
        foreach (var rig in rigidbodies)
        {
            rig.isKinematic = false;
        }
    }

    [SerializeField] [HideInInspector] bool isIdle;

    const string animationState = "GetUp";

    /// <summary>
    /// Moves the ragdoll root to the root bone, keeping only its yaw so the object stands upright.
    /// It then restores the root bone's world pose, which moving the parent had shifted.
    /// </summary>
    private IEnumerator WakeUpFunction()
    {
        Vector3 position = _rootBone.position;
        Vector3 rotation = _rootBone.eulerAngles;

        transform.position = position;
        transform.eulerAngles = new Vector3(0, rotation.y, 0);

        _rootBone.position = position;
        _rootBone.eulerAngles = rotation;

        // The end time is fixed here, but the blend state begins only after the physics wait
        // below, so part of the blend time may already have passed.
        _animationTime = Time.time + _blendTime;

        localPos = _rootBone.localPosition;
        localRot = _rootBone.localRotation;

        // The snapshot is taken after the realignment, so the stored local poses match the upright
        // root.
        ragdollParts.Clear();

        foreach (var bodyPair in pairs)
        {
            ragdollParts.Add(
                new BodyPart
                {
                    Transform = bodyPair.Bone,
                    StoredPosition = bodyPair.Bone.localPosition,
                    StoredRotation = bodyPair.Bone.localRotation
                }
                );
        }

        // Lets one more physics step run before the bodies are frozen.
        yield return new WaitForFixedUpdate();

        OffAllRigibodies();

        animator.enabled = true;

        CurrentState = Game.Enemy.RagdollState.BlendToAnim;

        // The animator parameters are set by name, so the controller needs bool parameters named
        // RightUp and LeftUp.
        if (BalanceOnRightSide)
        {
            animator.SetBool(RightUpKey, true);
            animator.SetBool(LeftUpKey, false);
        }
        else
        {
            animator.SetBool(RightUpKey, false);
            animator.SetBool(LeftUpKey, true);
        }
    }

    /// <summary>
    /// Waits WakeUpTime seconds, runs the get-up, then polls each physics step until isIdle turns
    /// true before handing control back to the model.
    /// </summary>
    private IEnumerator WakeUpLongFunction()
    {
        yield return new WaitForSeconds(WakeUpTime);
        yield return StartCoroutine(WakeUpFunction());

        while (!isIdle)
        {
            yield return new WaitForFixedUpdate();
        }

        ReturnModel();
        
        WakeUpCoroutine = null;
    }

    /// <summary>
    /// Same sequence as the timed version but with no initial delay; WakeUp uses it.
    /// </summary>
    private IEnumerator WakeUpShortFunction()
    {
        yield return StartCoroutine(WakeUpFunction());

        while (!isIdle)
        {
            yield return new WaitForFixedUpdate();
        }

        ReturnModel();

        WakeUpCoroutine = null;
    }
}
