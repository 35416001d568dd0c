/*
 * Draws the assigned mesh as a gizmo over a box or mesh collider when the object is selected,
 * centred on the collider's world bounds and turned with its transform.
 */
using UnityEngine;

public class ColliderValueGizmo : MonoBehaviour
{
    public Mesh mesh;
    public Collider collider;
    public Color Color = Color.white;

    void OnDrawGizmosSelected()
    {
        if (collider == null || mesh == null)
            return;
        Gizmos.color = Color;


        var box = collider as BoxCollider;
        // The box's local size is used as the scale, so a unit cube mesh spans the box's unscaled
        // extents; other collider kinds draw nothing.
        if (box != null)
            Gizmos.DrawMesh(mesh, collider.bounds.center, collider.transform.rotation, box.size);


        var meshCollider = collider as MeshCollider;
        if (meshCollider != null)
            Gizmos.DrawMesh(mesh, collider.bounds.center, collider.transform.rotation);

    }
}
