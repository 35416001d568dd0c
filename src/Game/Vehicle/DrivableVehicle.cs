/*
 * Two tuning values a drivable vehicle carries: top speed and acceleration.
 */
using UnityEngine;

namespace Game.Vehicle
{
    public class DrivableVehicle : MonoBehaviour
    {
        public float MaxSpeed;
        public float Acceleration;
    }
}
