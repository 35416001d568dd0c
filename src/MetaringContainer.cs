/*
 * Base for components that expose one Transform through Metaring, which VehiclePlace looks up by
 * subtype.
 */
using UnityEngine;

public abstract class MetaringContainer : MonoBehaviour 
{
    public abstract Transform Metaring { get; }
}
