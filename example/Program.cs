/*
 * Builds a small scene in code and plays it frame by frame, logging the player's knock-down and
 * get-up, a passenger taking a car seat, a guard's patrol ending and a shop purchase. Private
 * serialized fields are filled by name through Set before the roots are switched on together, so
 * each Awake sees finished fields. Each loop pass calls EngineLoop.Frame once, then injects events
 * at fixed frames: the seat request at 30, the hit at 60 and the purchase at 180. Log stamps every
 * message with game time.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AI.StateSystem;
using Game.Character;
using Game.Character.CharacterController;
using Game.GlobalComponent;
using Game.Items;
using Game.Shop;
using PlacementSystem.Instances;
using SpawnSystem;
using UnityEngine;

// Does Unity's part on one scene: loads it, runs its frames, and plays physics, animation and the player.

// Roots inactive, serialized fields set, then activated, as a scene load does.
var pool = Obj("PoolManager").AddComponent<PoolManager>();
// The ragdoll prefab is left out of the activation list, so it stays an inactive template.
var prefab = Obj("Ragdoll");
var hips = Obj("Hips", prefab);
hips.AddComponent<Rigidbody>();
Obj("Spine", hips).AddComponent<Rigidbody>();
var ragdoll = Set(prefab.AddComponent<Ragdoll>(), "animator", prefab.AddComponent<Animator>(),
    "BalanceAnchor", Obj("BalanceAnchor", hips).transform, "_rootBone", hips.transform, "defaultWakeUpTime", 1f);
// The Collision entry and Default name the same prefab.
var options = ScriptableObject.CreateInstance<RagdollOptions>();
options.Options.Add(new RagdollOptions.RagdollChanger { HitDamageType = DamageType.Collision, ChangedRagdoll = ragdoll });
options.Default = ragdoll;

var playerObject = Obj("Player");
var model = Obj("Model", playerObject);
// With Player and Model at the origin, Hips sit at world (0, 1, 0) and Spine at y 1.3.
var modelHips = Obj("Hips", model);
modelHips.transform.localPosition = Vector3.up;
Obj("Spine", modelHips).transform.localPosition = new Vector3(0, 0.3f, 0);
var player = playerObject.AddComponent<Player>();
playerObject.AddComponent<Animator>();
var helper = Set(playerObject.AddComponent<RagdollHelper>(), "spawnObject", playerObject.AddComponent<SpawnObject>());
helper.Model = model.transform;
helper.hitEntity = player;
helper.Options = options;
var playerManager = Obj("PlayerManager").AddComponent<PlayerManager>();
playerManager.Player = player;
playerManager.AnimationController = playerObject.AddComponent<AnimationController>();

var info = Obj("PlayerInfoManager").AddComponent<PlayerInfoManager>();
var shop = Obj("Shop");
shop.AddComponent<ShopManager>();
// The parts cost 150 and 250 Money; the pack is created at price 0.
var parts = new[] { Item<GameItem>("Helmet", shop, 150), Item<GameItem>("Jetpack", shop, 250) };
var pack = Item<GameItemPack>("HeroPack", shop, 0);
pack.PackedItems = parts;

var lights = Obj("Lights");
var lamps = Enumerable.Range(0, 5).Select(i => Obj("Lamp" + i, lights).transform).ToList();
Set(lights.AddComponent<LightingManager>(), "rotatables", lamps);
Set(lights.AddComponent<LightingMenu>(), "Force", 0.9f);

var car = Obj("Car");
car.transform.position = new Vector3(10, 0, 5);
var door = Set(car.AddComponent<DoorAnimator>(), "openingTime", 0.5f);
var host = car.AddComponent<PlacementHost>();
// With the car unrotated, the seat sits at world (9.5, 0.6, 5.3).
var seat = Obj("DriverPlace", car);
seat.transform.localPosition = new Vector3(-0.5f, 0.6f, 0.3f);
var place = Set(seat.AddComponent<VehiclePlace>(), "doorAnimator", door, "TransformPlace", seat.transform, "_host", host);
Set(host, "_places", new HostPlace[] { place });
var guest = Obj("Passenger").AddComponent<PlaceGuest>();

var patrolNode = ScriptableObject.CreateInstance<StateNode>();
var restNode = ScriptableObject.CreateInstance<StateNode>();
patrolNode.name = "Patrol";
restNode.name = "Rest";
var patrol = ScriptableObject.CreateInstance<PatrolState>();
// PatrolDone gets the same patrol asset the node runs, so it checks the count that Patrol raises.
var done = Set(ScriptableObject.CreateInstance<PatrolDone>(), "_destinationState", restNode, "patrol", patrol, "updates", 90);
Set(patrolNode, "_states", new List<State> { patrol }, "_processedTransitions", new List<ProcessedTransition> { done });
var machine = Set(ScriptableObject.CreateInstance<StateMachine>(), "_beginState", patrolNode, "_nodes", new List<StateNode> { patrolNode, restNode });
var guard = Obj("Guard");
var brain = Set(guard.AddComponent<AI.StateSystem.StateMachineBehaviour>(), "_entity", guard.AddComponent<HitEntity>(), "_stateMachine", machine);

// Activation runs the Awake of PoolManager, PlayerManager, PlayerInfoManager and ShopManager,
// setting the Instance that each later call goes through.
foreach (var root in new[] { pool.gameObject, playerObject, playerManager.gameObject, info.gameObject, shop, lights, car, guest.gameObject, guard })
{
    root.SetActive(true);
}

door.OnDoorOpen += () => Log("car door fully open");
place.OnUpdateGuest += (g, p) => Log(g.name + " seated in " + p.name + " at " + p.Position.position);
helper.OnRaplace += h =>
{
    Log("Player knocked down: " + h.CurrentRagdoll.name + " from the pool");
    h.CurrentRagdoll.OnReturnModel += r => Log("ragdoll gives the model back; Player active again at " + h.transform.position);
};
info.AddOnValueChangedEvent(PlayerInfoType.Money, money => Log("Money: " + money));
foreach (var item in parts.Append(pack))
{
    item.OnBuyEvent += i => Log("bought " + i.name);
}
// Saves 500 and logs it through the Money handler, overwriting any Money an earlier run saved.
info.SetValue(PlayerInfoType.Money, 500);

// Four seconds of game time; the host plays its part at chosen frames.
float getUpEnd = -1;
for (int frame = 1; frame <= 240; frame++)
{
    EngineLoop.Frame();
    if (frame == 30)
    {
        Log("Passenger asks for a car place: " + guest.ArrivePlace(host.GetFreePlace()));
    }
    if (frame == 60)
    {
        Log("physics: the Player is hit at 14 m/s");
        // The lines after this call use CurrentRagdoll at once, so the hit must leave one; the
        // first vector's length, 14, is the speed logged.
        helper.CollisionProcessing(new Collision(new Vector3(0, 0, -14), Vector3.forward));
        // The body comes to rest on the ground, on its right side.
        helper.CurrentRagdoll.RootBone.position = new Vector3(0, 0.15f, -1.5f);
        helper.CurrentRagdoll.RootBone.eulerAngles = new Vector3(0, 0, -90);
    }
    // With no current ragdoll, body and animator are null and neither branch below runs.
    var body = helper.CurrentRagdoll;
    var animator = body ? body.GetComponent<Animator>() : null;
    // getUpEnd is -1 until a get-up flag shows, then holds the clip's end; a flag seen at
    // Time.time 1.50 ends it on the first frame with Time.time at or past 2.30.
    if (getUpEnd < 0 && animator && (animator.GetBool("LeftUp") || animator.GetBool("RightUp")))
    {
        getUpEnd = Time.time + 0.8f;
        Log("get-up clip starts, RightUp " + animator.GetBool("RightUp"));
    }
    else if (getUpEnd > 0 && body && Time.time >= getUpEnd)
    {
        // The clip ends standing and sets isIdle.
        body.RootBone.localPosition = Vector3.up;
        body.RootBone.localRotation = Quaternion.identity;
        EngineLoop.SetField(body, "isIdle", true);
        Log("get-up clip ends: isIdle");
        // Infinity shuts both branches, so the get-up plays once per run.
        getUpEnd = float.PositiveInfinity;
    }
    if (frame == 180)
    {
        Log("Player buys " + pack.name + " for " + pack.ShopVariables.price);
        // Bought flags persist in PlayerPrefs, so an item bought in an earlier run makes Buy
        // return False.
        Log("ShopManager.Buy: " + ShopManager.Instance.Buy(pack, true));
    }
}

Log("guest: " + (place.Guest == guest ? "seated" : "not seated") + " at " + guest.transform.position);
Log("character: " + (playerObject.activeSelf && !helper.CurrentRagdoll ? "on its feet" : "down") + " at " + playerObject.transform.position
    + ", hips at " + modelHips.transform.position);
Log("shop: " + string.Join(", ", parts.Append(pack).Select(i => i.name + " bought " + i.BoughtAlredy())) + ", Money " + info.GetValue(PlayerInfoType.Money));
Log("lights: " + lamps.Count(l => l.gameObject.activeSelf) + " of " + lamps.Count + " show");
Log("state machine: in " + brain.CurrentState.name);

// An inactive root, or an active child of parent.
GameObject Obj(string name, GameObject parent = null)
{
    var gameObject = new GameObject(name);
    // false keeps the local position at zero, putting a child at its parent's origin.
    gameObject.transform.SetParent(parent != null ? parent.transform : null, false);
    // Roots start inactive so no component wakes early; children start active and wake with their
    // root.
    gameObject.SetActive(parent != null);
    return gameObject;
}

T Set<T>(T target, params object[] fields) where T : Object
{
    // fields alternates name and value, e.g. openingTime then 0.5f, so its count is even.
    for (int i = 0; i < fields.Length; i += 2)
    {
        EngineLoop.SetField(target, (string)fields[i], fields[i + 1]);
    }
    return target;
}

T Item<T>(string name, GameObject shop, int price) where T : GameItem
{
    // An active child of shop, so ShopManager.Start finds it.
    var item = Obj(name, shop).AddComponent<T>();
    item.ShopVariables.price = price;
    return item;
}

partial class Program
{
    internal static void Log(string message)
    {
        // Invariant culture gives 1.5 as [1.50s] in every locale.
        Debug.Log("[" + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + "s] " + message);
    }
}

// As the game's AI writes its states and transitions: patrol for a number of updates.
public class PatrolState : State<HitEntity>
{
    public int Updates;

    protected override void OnStateEnter(HitEntity guard)
    {
        // Reset on each entry, so a revisit counts afresh.
        Updates = 0;
        Program.Log(guard.name + " enters Patrol");
    }

    protected override void OnStateUpdate(HitEntity guard)
    {
        Updates++;
    }

    protected override void OnStateExit(HitEntity guard)
    {
        Program.Log(guard.name + " leaves Patrol after " + Updates + " updates");
    }
}

public class PatrolDone : ProcessedTransition<HitEntity>
{
    [SerializeField] PatrolState patrol;
    [SerializeField] int updates;

    protected override bool CheckCondition(HitEntity guard)
    {
        // With 90 from Program, true from the 90th patrol update on.
        return patrol.Updates >= updates;
    }
}
