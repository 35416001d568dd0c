/*
 * Behaves exactly as VehiclePlace, and its distinct type lets typed lookups pick it out.
 */
using UnityEngine;

namespace PlacementSystem.Instances
{
    public class TeleportVehiclePlace : VehiclePlace
    {

    }
}
