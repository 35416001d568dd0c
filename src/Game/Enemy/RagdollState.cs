/*
 * Phases of a ragdoll: animated, ragdolled, or blending back to animation.
 */
namespace Game.Enemy
{
    public enum RagdollState
    {
        Animated,
        Ragdolled,
        BlendToAnim
    }
}
