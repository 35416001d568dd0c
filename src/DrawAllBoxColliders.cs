/*
 * While the toggle is on, draws every box collider on this object and its children as a solid cube
 * on each gizmo pass, whether or not the object is selected.
 */
using UnityEngine;

public class DrawAllBoxColliders : MonoBehaviour
{
    public bool m_Draw;
    public Color m_Color = Color.white;

    void OnDrawGizmos()
    {
        if (m_Draw == false)
            return;


        Gizmos.color = m_Color;
        var boxs = GetComponentsInChildren<BoxCollider>();
        foreach (var element in boxs)
        {
            // Drawing in each collider's local space applies its center and size together with the
            // transform's position, rotation and scale.
            Gizmos.matrix = element.transform.localToWorldMatrix;
            Gizmos.DrawCube(Vector3.zero + element.center, element.size);
        }

    }

}
