// Stand-in for Unity's ScriptableObject: not the engine.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            var instance = (ScriptableObject)Activator.CreateInstance(type, true);
            instance.Load();
            return instance;
        }

        /// <summary>Awake, then OnEnable, as a loaded asset gets them.</summary>
        internal void Load()
        {
            EngineLoop.Send(this, "Awake");
            EngineLoop.Send(this, "OnEnable");
        }

        internal override void DestroyNow()
        {
            EngineLoop.Send(this, "OnDisable");
            EngineLoop.Send(this, "OnDestroy");
            base.DestroyNow();
        }
    }
}
