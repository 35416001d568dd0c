using UnityEngine;

namespace PlacementSystem.Instances
{
    /// <summary>
    /// A guest that, once seated after waiting, stands at its place's Position.
    /// </summary>
    public class PlaceGuest : HostedObject
    {
        protected override void EndWaitValidatePlaceProccesing()
        {
            transform.position = DesiredPlace.Position.position;
            transform.rotation = DesiredPlace.Position.rotation;
        }
    }
}
