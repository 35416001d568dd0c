/*
 * Holds a pet's seven combat stats and its prefab as an asset, and raises a per-stat event
 * carrying the new value whenever a stat is set from inside the assembly. Only the getters are
 * public, so other assemblies can read and watch the stats but not change them. Copy takes every
 * stat and the prefab from another instance through the same setters, so subscribers hear about
 * each copied stat.
 */
using UnityEngine;

namespace PetSystem
{
    /// <summary>
    /// Adds a Pet/PetStats entry to the editor's asset creation menu, with PetStats as the default
    /// file name.
    /// </summary>
    [CreateAssetMenu(fileName = "PetStats", menuName = "Pet/PetStats")]
    public class PetStats : ScriptableObject
    {
        /// <summary>
        /// All seven stat events share this signature; the argument is the value just stored.
        /// </summary>
        public delegate void UpdateState(float value);

        public event UpdateState OnHPUpdate;
        public event UpdateState OnRegenerationUpdate;
        public event UpdateState OnBulletArmorUpdate;
        public event UpdateState OnEnergyArmorUpdate;
        public event UpdateState OnExplosionArmorUpdate;
        public event UpdateState OnAttackDamageUpdate;
        public event UpdateState OnAttackSpeedUpdate;

        [SerializeField]
        private float _hp;
        [SerializeField]
        private float _regeneration;
        [SerializeField]
        private float _bulletArmor;
        [SerializeField]
        private float _energyArmor;
        [SerializeField]
        private float _explosionArmor;
        [SerializeField]
        private float _attackDamage;
        [SerializeField]
        private float _attackSpeed;
        [SerializeField]
        private GameObject _prefab;


        public float HP
        {
            get
            {
                return _hp;
            }
            // The value is stored before notifying, so a handler that reads HP sees the new value.
            // The event fires on every assignment, even an unchanged one. The null check skips the
            // call when there are no subscribers, since invoking an empty event throws. The other
            // six setters follow this pattern.
            internal set
            {
                _hp = value;
                if (OnHPUpdate != null)
                    OnHPUpdate(value);
            }
        }

        public float Regeneration
        {
            get
            {
                return _regeneration;
            }
            internal set
            {
                _regeneration = value;
                if (OnRegenerationUpdate != null)
                    OnRegenerationUpdate(value);
            }
        }

        public float BulletArmor
        {
            get
            {
                return _bulletArmor;
            }
            internal set
            {
                _bulletArmor = value;
                if (OnBulletArmorUpdate != null)
                    OnBulletArmorUpdate(value);
            }
        }

        public float EnergyArmor
        {
            get
            {
                return _energyArmor;
            }
            internal set
            {
                _energyArmor = value;
                if (OnEnergyArmorUpdate != null)
                    OnEnergyArmorUpdate(value);
            }
        }

        public float ExplosionArmor
        {
            get
            {
                return _explosionArmor;
            }
            internal set
            {
                _explosionArmor = value;
                if (OnExplosionArmorUpdate != null)
                    OnExplosionArmorUpdate(value);
            }
        }

        public float AttackDamage
        {
            get
            {
                return _attackDamage;
            }
            internal set
            {
                _attackDamage = value;
                if (OnAttackDamageUpdate != null)
                    OnAttackDamageUpdate(value);
            }
        }

        public float AttackSpeed
        {
            get
            {
                return _attackSpeed;
            }
            internal set
            {
                _attackSpeed = value;
                if (OnAttackSpeedUpdate != null)
                    OnAttackSpeedUpdate(value);
            }
        }

        /// <summary>
        /// The setter is private, so only Copy assigns through it, and no event is raised for the
        /// prefab.
        /// </summary>
        public GameObject Prefab { get => _prefab; private set => _prefab = value; }

        /// <summary>
        /// Each of the seven update events fires once, in the order below; a null origin throws on
        /// the first line.
        /// </summary>
        public void Copy(PetStats origin)
        {
            HP = origin.HP;
            Regeneration = origin.Regeneration;
            AttackDamage = origin.AttackDamage;
            AttackSpeed = origin.AttackSpeed;
            BulletArmor = origin.BulletArmor;
            EnergyArmor = origin.EnergyArmor;
            ExplosionArmor = origin.ExplosionArmor;
            Prefab = origin.Prefab;
        }

        /// <summary>
        /// This writes the field directly, so no event is raised.
        /// </summary>
        public void ClearPrefab()
        {          
            _prefab = null;
        }
    }
}
