using UnityEngine;

namespace Game.Character
{
    /// <summary>
    /// The player's super kick; the ability item switches this component on and off.
    /// </summary>
    public class SuperKick : MonoBehaviour
    {
    }
}
