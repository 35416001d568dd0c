// Stand-in for Unity's Mesh: not the engine.
namespace UnityEngine
{
    public class Mesh : Object
    {
    }
}
