// Stand-in for Unity's Collision: made by the host where physics would report a hit; not the engine.
namespace UnityEngine
{
    public struct ContactPoint
    {
        public Vector3 normal;
    }

    public class Collision
    {
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts;

        public Collision(Vector3 relativeVelocity, Vector3 normal)
        {
            this.relativeVelocity = relativeVelocity;
            contacts = new[] { new ContactPoint { normal = normal } };
        }
    }
}
