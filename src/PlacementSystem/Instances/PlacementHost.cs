/*
 * Holds a fixed array of slots set in the inspector and hands out free ones.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace PlacementSystem.Instances
{
    public class PlacementHost : MonoBehaviour
    {

        [SerializeField] private HostPlace[] _places;

        public IEnumerable<HostPlace> Places => _places;


        public HostPlace GetFreePlace()
        {
            // Returns the first empty slot in array order, whether validated or not, or null when
            // all are taken.
            foreach (var place in _places)
                if (place.Guest == null)
                    return place;

            return null;
        }

        public T GetFreePlace<T>() where T : HostPlace
        {
            // Subtypes match too, so asking for VehiclePlace can return a TeleportVehiclePlace.
            foreach (var place in _places)
                if (place.Guest == null && place is T)
                    return (T)place;

            return null;
        }

    }


}
