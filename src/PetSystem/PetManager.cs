using Game.Character.CharacterController;
using UnityEngine;

namespace PetSystem
{
    /// <summary>
    /// Brings its pet back to life resurrectionTime seconds of game time after it dies.
    /// </summary>
    public class PetManager : MonoBehaviour
    {
        [SerializeField]
        private HitEntity pet;
        [SerializeField]
        private float resurrectionTime = 10f;

        public bool PetIsDead
        {
            get
            {
                return pet.IsDead;
            }
        }

        // Seconds left until the pet is alive again; 0 while it lives.
        public float TimeToResurrection { get; private set; }

        private void OnEnable()
        {
            pet.OnDie += OnPetDie;
        }

        private void OnDisable()
        {
            pet.OnDie -= OnPetDie;
        }

        private void OnPetDie(HitEntity entity)
        {
            TimeToResurrection = resurrectionTime;
        }

        private void Update()
        {
            if (pet.IsDead)
            {
                TimeToResurrection -= Time.deltaTime;

                if (TimeToResurrection <= 0f)
                {
                    TimeToResurrection = 0f;
                    pet.Resurrect();
                }
            }
        }
    }
}
