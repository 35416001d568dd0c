using UnityEngine;

namespace Game.Character
{
    /// <summary>
    /// Sits on a body part; hits on it count for RerouteEntity.
    /// </summary>
    public class BodyPartDamageReciever : MonoBehaviour
    {
        public Game.Character.CharacterController.HitEntity RerouteEntity;
    }
}
