using UnityEngine;

/// <summary>
/// A metaring given by a serialized Transform.
/// </summary>
public class TransformMetaring : MetaringContainer
{
    [SerializeField] Transform metaring;

    public override Transform Metaring => metaring;
}
