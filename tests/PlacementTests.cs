/*
 * Checks seating guests in vehicle places, where a door has to finish opening before a guest is
 * placed, and also free-place lookup on a host, moving to a place waited for later, and metaring
 * lookup by type. Place builds each place with a 0.5 second door and a child transform as the
 * seat.
 */
using System.Collections.Generic;
using PlacementSystem.Instances;
using UnityEngine;
using Xunit;

/// <summary>
/// A metaring container with a null Metaring, used only to tell containers apart by type.
/// </summary>
public class OtherMetaring : MetaringContainer
{
    public override Transform Metaring => null;
}

public class PlacementTests : SceneTest
{
    /// <summary>
    /// The door opens in 0.5 seconds, and the at child is the seat transform the guest is moved to.
    /// </summary>
    static T Place<T>(GameObject root, out DoorAnimator door) where T : VehiclePlace
    {
        var go = Obj("place", root);
        door = Add<DoorAnimator>(Obj("door", go), "openingTime", 0.5f);
        return Add<T>(go, "doorAnimator", door, "TransformPlace", Obj("at", go).transform);
    }

    [Fact]
    public void GettingIn()
    {
        var car = Obj("car");
        var place = Place<VehiclePlace>(car, out var door);
        place.Position.position = new Vector3(1, 2, 3);
        place.Position.rotation = Quaternion.Euler(0, 90, 0);
        var a = Add<PlaceGuest>(Obj("a", car));
        var b = Add<PlaceGuest>(Obj("b", car));
        var updates = new List<HostedObject>();
        var tries = new List<HostedObject>();
        place.OnUpdateGuest += (g, p) => updates.Add(g);
        place.OnTrySetGuest += (g, p) => tries.Add(g);
        Load(car);

        // ArrivePlace succeeds at once, but at 0.25 seconds the door is still moving, so there is
        // no guest and no update yet.
        Assert.True(a.ArrivePlace(place));
        EngineLoop.Run(0.25f);
        Assert.False(door.IsFullClose);
        Assert.False(door.IsFullOpen);
        Assert.Null(place.Guest);
        Assert.Empty(updates);

        // By 0.6 seconds the door is fully open and the guest is seated and moved to the seat's
        // position and rotation.
        EngineLoop.Run(0.35f);
        Assert.True(door.IsFullOpen);
        Assert.False(place.IsValidating);
        Assert.Same(a, place.Guest);
        Assert.Equal(new HostedObject[] { a }, updates);
        Assert.Equal(new Vector3(1, 2, 3), a.transform.position);
        // Quaternion == is used because it tolerates tiny float differences that Equals would not.
        Assert.True(Quaternion.Euler(0, 90, 0) == a.transform.rotation);

        // An occupied place refuses b both ways, yet tries gains only one b entry for the two
        // attempts.
        Assert.False(b.ArrivePlace(place));
        Assert.False(place.SetGuest(b));
        Assert.Same(a, place.Guest);
        Assert.Equal(new HostedObject[] { a, b }, tries);

        // Leaving reports a null guest through the same update event.
        a.LeavePlace();
        Assert.Null(place.Guest);
        Assert.Equal(new HostedObject[] { a, null }, updates);

        // After ResetValidate the door closes within 0.6 seconds, longer than its 0.5 second time.
        place.ResetValidate();
        EngineLoop.Run(0.6f);
        Assert.True(door.IsFullClose);
    }

    [Fact]
    public void FreePlaces()
    {
        var car = Obj("car");
        var p1 = Place<VehiclePlace>(car, out var d1);
        var p2 = Place<TeleportVehiclePlace>(car, out var d2);
        var host = Add<PlacementHost>(car, "_places", new HostPlace[] { p1, p2 });
        var a = Add<PlaceGuest>(Obj("a", car));
        var b = Add<PlaceGuest>(Obj("b", car));
        Load(car);
        // Both doors are opened in advance, so the arrivals below seat without waiting.
        d1.OpenDoor();
        d2.OpenDoor();
        EngineLoop.Run(0.6f);

        // The untyped lookup returns the first free place in _places order; the typed one skips
        // places of other types.
        Assert.Same(p1, host.GetFreePlace());
        Assert.Same(p2, host.GetFreePlace<TeleportVehiclePlace>());
        Assert.True(a.ArrivePlace(p1));
        Assert.Same(p2, host.GetFreePlace());
        Assert.True(b.ArrivePlace(p2));
        Assert.Null(host.GetFreePlace());
        // Once every place is taken, both lookups return null.
        Assert.Null(host.GetFreePlace<TeleportVehiclePlace>());
    }

    [Fact]
    public void LaterWaitedPlaceSeats()
    {
        var car = Obj("car");
        var p1 = Place<VehiclePlace>(car, out _);
        var p2 = Place<VehiclePlace>(car, out _);
        var a = Add<PlaceGuest>(Obj("a", car));
        Load(car);
        Assert.True(a.ArrivePlace(p1));
        EngineLoop.Run(0.25f);
        // A second arrival while the first door is still opening takes over: the guest ends in p2
        // and p1 stays empty.
        Assert.True(a.ArrivePlace(p2));
        EngineLoop.Run(0.6f);
        Assert.Same(a, p2.Guest);
        Assert.Null(p1.Guest);
    }

    [Fact]
    public void Metarings()
    {
        var go = Obj("car");
        var t1 = Add<TransformMetaring>(go);
        var t2 = Add<TransformMetaring>(go);
        var o = Add<OtherMetaring>(go);
        var p = Add<VehiclePlace>(go, "metarings", new List<MetaringContainer> { o, t1, t2 });
        var q = Add<VehiclePlace>(go, "metarings", new List<MetaringContainer> { t1 });
        Load(go);

        // The lookup returns the first container of the type in list order, so t1 wins over t2,
        // and null when none matches.
        Assert.Same(t1, p.GetMetaring<TransformMetaring>());
        Assert.Same(o, p.GetMetaring<OtherMetaring>());
        Assert.Null(q.GetMetaring<OtherMetaring>());
    }
}
