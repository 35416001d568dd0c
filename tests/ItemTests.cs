/*
 * Checks shop items: pack prices and stat sums, buying with coins and gems, parameter matching,
 * vehicle speed maxima, ability toggles and the debug kill helper. Each test builds objects with
 * the SceneTest helpers (inactive roots, fields set, then Load activates them) and calls
 * EngineLoop.Frame so start-up code runs before the asserts. The fields info, parts, nested and
 * pack are filled only by Shop(), so any test that reads them must call Shop first.
 */
using System.Collections.Generic;
using System.Linq;
using Game.Character;
using Game.Character.CharacterController;
using Game.Character.Stats;
using Game.Items;
using Game.Shop;
using Game.Vehicle;
using UnityEngine;
using Xunit;

public class ItemTests : SceneTest
{
    private PlayerInfoManager info;
    private GameItemSkin[] parts;
    private GameItemPack nested;
    private GameItemPack pack;

    /// <summary>
    /// Creates the skin as a child of shop, which stays inactive until Load, and gives it a price
    /// and exactly one stat attribute.
    /// </summary>
    private static GameItemSkin Skin(GameObject shop, string name, int price, StatType type, float value)
    {
        var skin = Add<GameItemSkin>(Obj(name, shop));
        skin.ShopVariables.price = price;
        skin.StatAttributes = new[] { new StatAttribute(type, value) };
        return skin;
    }

    // Parts of 100, 200 (bought) and 300 coins and a nested pack of 50 gems.
    private void Shop()
    {
        info = Add<PlayerInfoManager>(Obj("Info"));
        var shop = Obj("Shop");
        Add<ShopManager>(shop);
        parts = new[]
        {
            Skin(shop, "S100", 100, StatType.Health, 5),
            Skin(shop, "S200", 200, StatType.Armor, 2),
            Skin(shop, "S300", 300, StatType.Health, 3),
            Skin(shop, "SIn", 7, StatType.Armor, 4)
        };
        // The nested pack turns off automatic pricing so its hand-set 50 gems stays; the outer
        // pack keeps the default and gets its coin price computed from its parts.
        nested = Add<GameItemPack>(Obj("Gems", shop), "_autoPrice", false);
        nested.ShopVariables.price = 50;
        nested.ShopVariables.gemPrice = true;
        // parts[3] sits only inside the nested pack, so its stats reach the outer pack through one
        // level of nesting.
        nested.PackedItems = new GameItem[] { parts[3] };
        pack = Add<GameItemPack>(Obj("Pack", shop));
        pack.PackedItems = new GameItem[] { parts[0], parts[1], parts[2], nested };
        Load(info.gameObject, shop);
        // parts[1] is owned before any test body runs; the asserts below expect it to drop out of
        // the pack's coin price but still count toward its stats.
        ShopManager.Instance.Buy(parts[1], false);
        EngineLoop.Frame();
    }

    private int Value(PlayerInfoType type)
    {
        return info.GetValue(type);
    }

    [Fact]
    public void PackPricesSumsStatsAndBuysAllPartsWhenPaid()
    {
        Shop();
        // 400 = 100 + 300: the already bought 200 part and the gem-priced nested pack add no
        // coins.
        Assert.Equal(400, pack.ShopVariables.price);
        var stats = pack.StatAttributes.ToDictionary(s => s.StatType, s => s.GetStatValue);
        // Health 5 + 3 = 8 and Armor 2 + 4 = 6: unlike the price, the stats include the bought
        // part and the nested pack's content.
        Assert.Equal(new Dictionary<StatType, float> { { StatType.Health, 8 }, { StatType.Armor, 6 } }, stats);

        info.SetValue(PlayerInfoType.Money, 399);
        info.SetValue(PlayerInfoType.Gems, 50);
        // 399 coins is one short of 400, so the purchase fails as a whole; nothing is charged and
        // no part is marked bought, even though the 50 gems would cover the nested pack.
        Assert.False(ShopManager.Instance.Buy(pack, true));
        Assert.Equal(399, Value(PlayerInfoType.Money));
        Assert.False(pack.BoughtAlredy() || parts[0].BoughtAlredy() || nested.BoughtAlredy());

        info.SetValue(PlayerInfoType.Money, 400);
        Assert.True(ShopManager.Instance.Buy(pack, true));
        // Paying 400 coins for the pack leaves the gems at 50, so the nested pack comes with it
        // without its gem price being charged.
        Assert.Equal(0, Value(PlayerInfoType.Money));
        Assert.Equal(50, Value(PlayerInfoType.Gems));
        // Every item ends bought, including parts[1] from before and parts[3] inside the nested
        // pack.
        Assert.All(parts.Concat(new GameItem[] { pack, nested }), i => Assert.True(i.BoughtAlredy()));
    }

    [Fact]
    public void PartBoughtAloneLowersPackPriceAndGemItemsTakeGems()
    {
        Shop();
        info.SetValue(PlayerInfoType.Money, 300);
        // Buying an owned part again returns false and charges nothing.
        Assert.False(ShopManager.Instance.Buy(parts[1], true));
        Assert.Equal(300, Value(PlayerInfoType.Money));
        Assert.True(ShopManager.Instance.Buy(parts[2], true));
        Assert.Equal(0, Value(PlayerInfoType.Money));
        // The pack price drops from 400 to 100 straight after the part purchase, with no frame in
        // between.
        Assert.Equal(100, pack.ShopVariables.price);

        info.SetValue(PlayerInfoType.Money, 60);
        info.SetValue(PlayerInfoType.Gems, 50);
        // The gem-priced pack takes exactly 50 gems and leaves the coins alone, and the pack's
        // coin price stays 100.
        Assert.True(ShopManager.Instance.Buy(nested, true));
        Assert.Equal(0, Value(PlayerInfoType.Gems));
        Assert.Equal(60, Value(PlayerInfoType.Money));
        Assert.Equal(100, pack.ShopVariables.price);
    }

    [Fact]
    public void SameParametrMatchesPackArrayVehiclePrefabAnyAbility()
    {
        var go = Obj("Items");
        var car = Obj("Car");
        var skin = Add<GameItemSkin>(go);
        var pack = Add<GameItemPack>(go);
        pack.PackedItems = new GameItem[] { skin };
        var vehicle = Add<GameItemVehicle>(go, "VehiclePrefab", car);
        // A pack matches by array reference: its own PackedItems matches, a new array holding the
        // same skin does not.
        Assert.True(pack.SameParametrWithOther(new object[] { pack.PackedItems }));
        Assert.False(pack.SameParametrWithOther(new object[] { new GameItem[] { skin } }));
        Assert.True(vehicle.SameParametrWithOther(new object[] { car }));
        Assert.False(vehicle.SameParametrWithOther(new object[] { Obj("Bus") }));
        // The super kick item reports a match even for an unrelated object, while the skin below
        // does not.
        Assert.True(Add<GameItemSuperKick>(go).SameParametrWithOther(new object[] { car }));
        Assert.False(skin.SameParametrWithOther(new object[] { car }));
    }

    [Fact]
    public void VehicleInitKeepsHighestSpeedAndAcceleration()
    {
        // The maxima are static and only grow: values above any other test's.
        var shop = Obj("Shop");
        Add<ShopManager>(shop);
        // Each row is MaxSpeed, Acceleration. The highest speed (row 0) and the highest
        // acceleration (row 1) come from different prefabs, so the statics must keep a separate
        // maximum for each field.
        float[,] values = { { 3e9f, 1e9f }, { 1e9f, 4e9f }, { 2e9f, 2e9f } };
        for (int i = 0; i < 3; i++)
        {
            var prefab = Obj("Car" + i);
            Add<DrivableVehicle>(prefab, "MaxSpeed", values[i, 0], "Acceleration", values[i, 1]);
            Add<GameItemVehicle>(Obj("V" + i, shop), "VehiclePrefab", prefab);
        }
        Load(shop);
        EngineLoop.Frame();
        Assert.Equal(3e9f, GameItemVehicle.maxSpeed);
        Assert.Equal(4e9f, GameItemVehicle.maxAcceleration);
    }

    [Fact]
    public void AbilitiesEnableAndDisablePlayerFeatures()
    {
        var root = Obj("Player");
        var animator = Add<Animator>(root);
        var anim = Add<AnimationController>(root);
        var player = Add<Player>(root);
        var kick = Add<SuperKick>(Obj("Kick", root));
        // The kick starts disabled so that Enable visibly turns it on.
        kick.enabled = false;
        Add<PlayerManager>(root, "AnimationController", anim, "Player", player);
        var ropeButton = Obj("RopeButton");
        var kickButton = Obj("KickButton");
        var items = Obj("Items");
        var climb = Add<GameItemWallClimb>(items);
        var rope = Add<GameItemRope>(items, "ShotRopeButton", ropeButton);
        // A rope item with UseInFly set only toggles UseRopeWhileFlying; the asserts below expect
        // it never to touch useRope or the rope button.
        var fly = Add<GameItemRope>(items, "UseInFly", true);
        var superKick = Add<GameItemSuperKick>(items, "KickButton", kickButton);
        var landing = Add<GameItemSuperLanding>(items);
        // The explosion variant of the landing item only toggles UseSuperLandingExplosion, never
        // the landing flags.
        var blast = Add<GameItemSuperLanding>(items, "SuperLandingExplosion", true);
        Load(root, items);
        EngineLoop.Frame();

        // Climb is set before Enable so the test can see that Disable clears the animator bool as
        // well as the flag.
        animator.SetBool("Climb", true);
        climb.Enable();
        Assert.True(anim.EnableClimbWalls);
        climb.Disable();
        Assert.False(anim.EnableClimbWalls || animator.GetBool("Climb"));

        rope.Enable();
        Assert.True(anim.useRope && ropeButton.activeSelf);
        Assert.False(anim.UseRopeWhileFlying);
        rope.Disable();
        Assert.False(anim.useRope || ropeButton.activeSelf);
        fly.Enable();
        Assert.True(anim.UseRopeWhileFlying);
        Assert.False(anim.useRope || ropeButton.activeSelf);
        fly.Disable();
        Assert.False(anim.UseRopeWhileFlying);

        superKick.Enable();
        Assert.True(kick.enabled && kickButton.activeSelf);
        superKick.Disable();
        Assert.False(kick.enabled || kickButton.activeSelf);

        landing.Enable();
        Assert.True(anim.useSuperheroLandings && player.SuperheroLandingOnFall);
        Assert.False(player.UseSuperLandingExplosion);
        landing.Disable();
        Assert.False(anim.useSuperheroLandings || player.SuperheroLandingOnFall);
        blast.Enable();
        Assert.True(player.UseSuperLandingExplosion);
        Assert.False(anim.useSuperheroLandings);
        blast.Disable();
        Assert.False(player.UseSuperLandingExplosion);
    }

    private static PlayerKiller Killer(bool debug)
    {
        // Killer runs twice in one test, so it resets the engine itself to start the second player
        // from an empty scene.
        EngineLoop.Reset();
        Debug.isDebugBuild = debug;
        var root = Obj("Player");
        var player = Add<Player>(root);
        Add<PlayerManager>(root, "Player", player);
        var button = Obj("Kill");
        // The button starts in the opposite state, so the assert after the frame proves that
        // start-up sets it by build type.
        button.SetActive(!debug);
        var killer = Add<PlayerKiller>(root, "KillButton", button);
        Load(root);
        EngineLoop.Frame();
        Assert.Equal(debug, button.activeSelf);
        Assert.False(player.IsDead);
        return killer;
    }

    [Fact]
    public void KillerShowsButtonOnlyInDebugBuildAndKillsByKeyOrCall()
    {
        var killer = Killer(true);
        killer.KillPlayer();
        Assert.True(killer.GetComponent<Player>().IsDead);

        killer = Killer(false);
        // The key press only takes effect during the following frame's update.
        EngineLoop.PressKey(killer.KillKey);
        EngineLoop.Frame();
        Assert.True(killer.GetComponent<Player>().IsDead);
    }
}
