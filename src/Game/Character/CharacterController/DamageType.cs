/*
 * Kinds of damage a hit carries; RagdollOptions changers name one.
 */
namespace Game.Character.CharacterController
{
    public enum DamageType
    {
        Default,
        Bullet,
        Explosion,
        Collision,
        Melee
    }
}
