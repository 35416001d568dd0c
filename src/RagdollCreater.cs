/*
 * Editor context-menu tool that fits a capsule collider on the parent bone so it reaches toward
 * the child bone. It also adds a Rigidbody to the parent when missing. Nothing happens unless both
 * transforms are assigned.
 */
using Game.Character;
using UnityEngine;

public class RagdollCreater : MonoBehaviour
{

    const float radiusCoefficient = 0.2f;

    [SerializeField] Transform parrent;
    [SerializeField] Transform child;

    [ContextMenu("Connect Capsule Method")]
    void ConnectCapsule()
    {
        if (parrent != null && child != null)
        {
            var capsule = parrent.GetComponent<CapsuleCollider>();

            if (capsule == null)
            {
                capsule = parrent.gameObject.AddComponent<CapsuleCollider>();
            }

            // The child's position in the parent's local space, so the capsule axis is one of the
            // parent's local axes.
            var rel = parrent.InverseTransformPoint(child.position);

            Debug.Log("ConnectCapsule " + rel);

            // Picks the axis with the largest offset either way as the capsule direction; radius is
            // 20% of length, e.g. height 0.5 gives radius 0.1, centred halfway along.
            var max = Mathf.Max(Mathf.Abs(rel.x), Mathf.Abs(rel.y), Mathf.Abs(rel.z));

            for (int i = 0; i < 3; i++)
            {
                // On ties, the first axis in x, y, z order wins.
                if (max == Mathf.Abs(rel[i]))
                {
                    capsule.direction = i;
                    capsule.height = max;
                    capsule.radius = capsule.height * radiusCoefficient;
                    Vector3 center = new Vector3();
                    // The half offset keeps its sign so the capsule extends toward the child. For
                    // example, rel (0, -0.4, 0.1) gives direction 1, height 0.4, radius 0.08 and
                    // center (0, -0.2, 0).
                    center[i] = rel[i] / 2;
                    capsule.center = center;

                    break;
                }
            }
          
            var rigitBody = parrent.GetComponent<Rigidbody>();

            if (rigitBody == null)
            {
                rigitBody = parrent.gameObject.AddComponent<Rigidbody>();
            }
        }
    }
}
