// Stand-in for Unity's Rigidbody: no physics; not the engine.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic;
    }
}
