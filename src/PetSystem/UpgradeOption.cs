/*
 * Pet upgrade choices; None is first, so it is the default value 0.
 */
namespace PetSystem
{
    public enum UpgradeOption
    {
        None,
        PetHealth,
        PetHealthRegeneration,
        PetAttackDamage,
        PetAttackSpeed,
        PetBulletsDefence,
        PetEnergyDefence,
        PetExplosionsDefence
    }
}
