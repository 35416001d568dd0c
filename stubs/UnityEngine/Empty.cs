// Stand-ins for types of Unity's SceneManagement and AI modules, which src/ imports and doesn't call: not the engine.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
    }
}
