/*
 * Vehicle shop item that holds a prefab. Each Init also raises the shared static maxSpeed and
 * maxAcceleration to the largest values seen among the vehicle items initialized so far.
 */
using Game.Items;
using UnityEngine;

namespace Game.Items
{
    public class GameItemVehicle : GameItem
    {
        public GameObject VehiclePrefab;

        public static float maxSpeed { get; private set; }
        public static float maxAcceleration { get; private set; }

            public override void Init()
        {
            base.Init();

            // The prefab must carry a DrivableVehicle, or the reads below fail on null.
            Game.Vehicle.DrivableVehicle vehicle = VehiclePrefab.GetComponent<Game.Vehicle.DrivableVehicle>();

            // The statics start at 0 and only grow. For example, prefabs with speeds 40 and then
            // 30 leave maxSpeed at 40.
            if (vehicle.MaxSpeed > maxSpeed)
                maxSpeed = vehicle.MaxSpeed;

            if (vehicle.Acceleration > maxAcceleration)
                maxAcceleration = vehicle.Acceleration;
        }

        public override bool SameParametrWithOther(object[] parametrs)
        {
            // parametrs[0] must be a GameObject, and the match is on the prefab itself.
            return VehiclePrefab == (GameObject) parametrs[0];
        }
    }
}
