// Stand-in for Unity's Animator: keeps its bool parameters, plays nothing; not the engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public static int StringToHash(string name)
        {
            return name.GetHashCode();
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }

        /// <summary>Back to the start state: every parameter at its default.</summary>
        public void Rebind()
        {
            bools.Clear();
        }
    }
}
