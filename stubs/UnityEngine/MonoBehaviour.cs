// Stand-in for Unity's MonoBehaviour: not the engine.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        /// <summary>OnEnable was sent and OnDisable not since.</summary>
        internal bool live;

        internal void Activated()
        {
            if (!awoken)
            {
                awoken = true;
                EngineLoop.Send(this, "Awake");
            }
            if (enabled && !live && gameObject.activeInHierarchy && !destroyed)
            {
                live = true;
                EngineLoop.Send(this, "OnEnable");
            }
        }

        internal void Deactivated()
        {
            EngineLoop.StopCoroutines(this);
            if (live)
            {
                live = false;
                EngineLoop.Send(this, "OnDisable");
            }
        }

        internal override void EnabledChanged()
        {
            if (awoken && gameObject.activeInHierarchy)
            {
                live = enabled;
                EngineLoop.Send(this, enabled ? "OnEnable" : "OnDisable");
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                // Logged with Debug.Log here, while Unity reports this inactive-object case as an
                // error.
                Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            EngineLoop.coroutines.Add(coroutine);
            EngineLoop.Step(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                EngineLoop.Stop(routine);
            }
        }

        public void Invoke(string methodName, float time)
        {
            EngineLoop.invokes.Add(new EngineLoop.PendingInvoke(this, methodName, Time.time + time));
        }

        internal override void DestroyNow()
        {
            if (live)
            {
                Deactivated();
            }
            EngineLoop.StopCoroutines(this);
            if (awoken)
            {
                EngineLoop.Send(this, "OnDestroy");
            }
            base.DestroyNow();
        }
    }
}
