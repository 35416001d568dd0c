// Stand-in for Unity's colliders: shapes only, no physics; not the engine.
namespace UnityEngine
{
    public class Collider : Component
    {
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); }
        }
    }

    public class MeshCollider : Collider
    {
    }

    public class CapsuleCollider : Collider
    {
        public int direction = 1;
        public float height = 2f;
        public float radius = 0.5f;
        public Vector3 center;
    }
}
