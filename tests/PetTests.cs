/*
 * Checks pet stat upgrades stored in PlayerPrefs, the upgrade button UI, PetStats copying, pet
 * skin equipping and the resurrection status indicator. PetStatsUpgreder and PetSkinManager hold
 * static state, so tests call ClearStats or load a new manager before asserting. Because this
 * state is shared, Scene.cs turns off parallel test runs. Upgrade tables come from Upgreder, and
 * levels index into them from 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Game.Character;
using Game.Character.CharacterController;
using Game.Character.Stats;
using PetSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PetTests : SceneTest
{
    const UpgradeOption H = UpgradeOption.PetHealth;

    // Tables: PetHealth 100, 150, 200; PetAttackDamage 5, 7.
    static PetStatsUpgreder Upgreder(GameObject go, PetStats stats)
    {
        // The entry type is private and nested, so it is found by reflection and a List of it is
        // built with MakeGenericType; each entry is made from an option and its values per level.
        var t = typeof(PetStatsUpgreder).GetNestedType("UpgradeOptionsValue", BindingFlags.NonPublic);
        var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(t));
        list.Add(Activator.CreateInstance(t, H, new float[] { 100, 150, 200 }));
        list.Add(Activator.CreateInstance(t, UpgradeOption.PetAttackDamage, new float[] { 5, 7 }));
        return Add<PetStatsUpgreder>(go, "options", list, "pleyerPetStats", stats);
    }

    [Fact]
    public void UpgradesLoadRaiseSaveAndClear()
    {
        // Clears levels left in PlayerPrefs by earlier tests before storing level 1.
        PetStatsUpgreder.ClearStats();
        BaseProfile.StoreValue(1, "PetHealth");
        var stats = Asset<PetStats>();
        var go = Obj("Upgrades");
        var upgreder = Upgreder(go, stats);
        Load(go);
        // The stored level 1 is read on load and picks 150, the second value of 100, 150, 200.
        Assert.Equal(1, PetStatsUpgreder.GetLevel(H));
        Assert.Equal(150f, PetStatsUpgreder.GetStat(H));

        var raised = new List<string>();
        PetStatsUpgreder.OptionHandler onStat = (o, v) => raised.Add(o + " " + v);
        PetStatsUpgreder.OnStatUpdate += onStat;
        // With three values the top level is 2: going from 1 to 2 is allowed, after which
        // EnoughLevelForStatUping is false and the second Upgrade changes nothing and raises no
        // event, so only one entry is recorded.
        bool could = PetStatsUpgreder.EnoughLevelForStatUping(H);
        PetStatsUpgreder.Upgrade(H);
        bool canAtEnd = PetStatsUpgreder.EnoughLevelForStatUping(H);
        PetStatsUpgreder.Upgrade(H);
        PetStatsUpgreder.OnStatUpdate -= onStat;
        Assert.True(could);
        Assert.False(canAtEnd);
        Assert.Equal(new[] { "PetHealth 200" }, raised);
        Assert.Equal(2, PetStatsUpgreder.GetLevel(H));
        // The new level is saved under the option's name.
        Assert.Equal(2, PlayerPrefs.GetInt("PetHealth", 0));

        var got = new List<float>();
        stats.OnHPUpdate += v => got.Add(v);
        stats.OnAttackDamageUpdate += v => got.Add(v);
        // UpdateAllStats pushes the current value of every option: HP 200 at level 2 and attack
        // damage 5 at level 0.
        upgreder.UpdateAllStats();
        Assert.Equal(new[] { 200f, 5f }, got);

        PetStatsUpgreder.ClearStats();
        // ClearStats deletes the key rather than writing 0, so the given default -1 comes back.
        Assert.Equal(-1, PlayerPrefs.GetInt("PetHealth", -1));
        upgreder.UpdateAllStats();
        Assert.Equal(0, PetStatsUpgreder.GetLevel(H));
        // After clearing, the level falls to 0 and HP returns to the first table value, 100.
        Assert.Equal(100f, stats.HP);
    }

    [Fact]
    public void UpgradeButtonSpendsPointsDimsAndSwitches()
    {
        PetStatsUpgreder.ClearStats();
        BaseProfile.StoreValue(1, "PetHealth");
        var sys = Obj("Sys");
        Upgreder(sys, Asset<PetStats>());
        Add<PlayerInfoManager>(sys);
        var bg = new[] { Obj("Player", sys), Obj("Pet", sys), Obj("Vehicle", sys) };
        // The pet background starts inactive so that SwitchButton can be seen switching to it.
        bg[1].SetActive(false);
        Add<UpgradeManager>(sys, "backgrounds", bg);
        var ui = Obj("UI");
        var e = Add<PetUpgradeElement>(ui);
        e.stat = H;
        e.panel = PanelsList.Pet;
        e.ButtonImage = Add<Image>(ui);
        e.progressBar = Add<Slider>(ui);
        Load(sys, ui);
        EngineLoop.Frame();
        // The bar shows level 1, and the button is dimmed to alpha 0.3 because no upgrade points
        // are available yet.
        Assert.Equal(1f, e.progressBar.value);
        Assert.Equal(0.3f, e.ButtonImage.color.a);

        // With no points, Upgrade leaves the level at 1.
        e.Upgrade();
        Assert.Equal(1, PetStatsUpgreder.GetLevel(H));
        PlayerInfoManager.UpgradePoints = 2;
        // Setting the points alone, with no frame, brings the button back to full alpha.
        Assert.Equal(1f, e.ButtonImage.color.a);
        // With 2 points the first Upgrade reaches the top level 2 and spends one point; the second
        // is refused at the top and keeps the remaining point.
        e.Upgrade();
        e.Upgrade();
        Assert.Equal(2, PetStatsUpgreder.GetLevel(H));
        Assert.Equal(1, PlayerInfoManager.UpgradePoints);
        Assert.Equal(2f, e.progressBar.value);
        // At the top level the button dims again even though one point is left.
        Assert.Equal(0.3f, e.ButtonImage.color.a);

        e.SwitchButton();
        // Only the background for the element's Pet panel stays active.
        Assert.Equal(new[] { false, true, false }, bg.Select(b => b.activeSelf));

        e.stat = UpgradeOption.PetAttackDamage;
        // Once the element's object is destroyed, the later change in points no longer alters its
        // image, even with the stat switched to one at level 0.
        UnityEngine.Object.DestroyImmediate(ui);
        PlayerInfoManager.UpgradePoints = 2;
        Assert.Equal(0.3f, e.ButtonImage.color.a);
    }

    [Fact]
    public void StatsCopyAllAndClearOnlyPrefab()
    {
        var prefab = Obj("Prefab");
        var origin = Asset<PetStats>("_hp", 1f, "_regeneration", 2f, "_attackDamage", 3f, "_attackSpeed", 4f,
            "_bulletArmor", 5f, "_energyArmor", 6f, "_explosionArmor", 7f, "_prefab", prefab);
        var copy = Asset<PetStats>();
        var got = new List<string>();
        copy.OnHPUpdate += v => got.Add("hp" + v);
        copy.OnRegenerationUpdate += v => got.Add("rg" + v);
        copy.OnAttackDamageUpdate += v => got.Add("ad" + v);
        copy.OnAttackSpeedUpdate += v => got.Add("as" + v);
        copy.OnBulletArmorUpdate += v => got.Add("ba" + v);
        copy.OnEnergyArmorUpdate += v => got.Add("ea" + v);
        copy.OnExplosionArmorUpdate += v => got.Add("xa" + v);
        // Copy raises each of the seven update events once with the copied value; the list is
        // sorted because the test does not fix their order.
        copy.Copy(origin);
        got.Sort();
        Assert.Equal(new[] { "ad3", "as4", "ba5", "ea6", "hp1", "rg2", "xa7" }, got);
        Assert.Same(prefab, copy.Prefab);

        // ClearPrefab drops only the prefab reference and keeps all seven copied stats.
        copy.ClearPrefab();
        Assert.Null(copy.Prefab);
        Assert.Equal(new[] { 1f, 2f, 3f, 4f, 5f, 6f, 7f }, new[] { copy.HP, copy.Regeneration, copy.AttackDamage,
            copy.AttackSpeed, copy.BulletArmor, copy.EnergyArmor, copy.ExplosionArmor });
    }

    static Skin S(PetSkinType type, string name)
    {
        return new Skin { type = type, name = name };
    }

    /// <summary>
    /// Gives the model three hats, glasses and a Bone child that is not a skin, so the asserts can
    /// tell hidden skins from untouched children.
    /// </summary>
    static GameObject Model(string name)
    {
        var go = Obj(name);
        foreach (var child in new[] { "HatA", "HatB", "Hat0", "Glasses", "Bone" })
        {
            Obj(child, go);
        }
        Add<PetSkinHelper>(go);
        return go;
    }

    /// <summary>
    /// Compares the names of the active direct children, in hierarchy order, with the expected
    /// list.
    /// </summary>
    static void Shows(GameObject go, params string[] names)
    {
        var on = new List<string>();
        for (int i = 0; i < go.transform.childCount; i++)
        {
            if (go.transform.GetChild(i).gameObject.activeSelf)
            {
                on.Add(go.transform.GetChild(i).name);
            }
        }
        Assert.Equal(names, on);
    }

    [Fact]
    public void SkinsEquipUnequipAndDressModels()
    {
        Skin hatA = S(PetSkinType.Hat, "HatA"), hatB = S(PetSkinType.Hat, "HatB");
        Skin glasses = S(PetSkinType.Glasses, "Glasses"), hat0 = S(PetSkinType.Hat, "Hat0");
        var shop = Obj("Shop");
        // Container A is the one active on load, so its hat is the starting skin set.
        Add<PetSkinContainer>(Obj("A", shop), "skins", new[] { hatA }, "isActivate", true);
        var b = Add<PetSkinContainer>(Obj("B", shop), "skins", new[] { hatB, glasses });
        // The default sits among the shop's containers too, so AllSkins names it.
        var defs = Obj("Defaults", shop);
        Add<PetSkinContainer>(Obj("D", defs), "skins", new[] { hat0 });
        var mgr = Obj("Manager");
        Add<PetSkinManager>(mgr, "skinContainers", new[] { shop.transform }, "defaultSkinContainer", new[] { defs.transform });
        var pet = Model("Pet");
        int changes = 0;
        Action count = () => changes++;
        PetSkinManager.OnChangeActiveSkins += count;
        Load(shop, mgr, pet);
        Assert.Equal(new[] { hatA }, PetSkinManager.ActiveSkins);
        // Only hat A is shown; hat B, the default hat and the glasses are hidden, while Bone stays
        // visible.
        Shows(pet, "HatA", "Bone");

        // Equipping B replaces A's set as a whole instead of adding to it.
        b.Equip();
        Assert.Equal(new[] { hatB, glasses }, PetSkinManager.ActiveSkins);
        Shows(pet, "HatB", "Glasses", "Bone");
        b.Unequip();
        PetSkinManager.OnChangeActiveSkins -= count;
        // Unequipping the active set falls back to the default container's hat.
        Assert.Equal(new[] { hat0 }, PetSkinManager.ActiveSkins);
        Shows(pet, "Hat0", "Bone");
        // Three change notifications arrive across load, Equip and Unequip.
        Assert.Equal(3, changes);

        var rag = Model("Ragdoll");
        // SetSkin copies the pet helper's visible skins onto the ragdoll model.
        Add<Ragdoll>(rag, "skinHelper", rag.GetComponent<PetSkinHelper>()).SetSkin(pet.GetComponent<PetSkinHelper>());
        Shows(rag, "Hat0", "Bone");

        // A reloaded scene's manager keeps nothing of the old one.
        var defs2 = Obj("Defaults2");
        var hat1 = S(PetSkinType.Hat, "Hat1");
        Add<PetSkinContainer>(Obj("D", defs2), "skins", new[] { hat1 });
        var mgr2 = Obj("Manager2");
        Add<PetSkinManager>(mgr2, "skinContainers", new[] { defs2.transform }, "defaultSkinContainer", new[] { defs2.transform });
        Load(defs2, mgr2);
        Assert.Equal(new[] { hat1 }, PetSkinManager.ActiveSkins);
        Assert.Equal(new[] { hat1 }, PetSkinManager.AllSkins);
    }

    [Fact]
    public void StatusShowsSecondsOnlyWhileDead()
    {
        var root = Obj("Pet");
        var hit = Add<HitEntity>(root);
        var indicator = Obj("Indicator", root);
        var text = Add<Text>(indicator);
        Add<PetStatusUIManager>(root, "petManager", Add<PetManager>(root, "pet", hit, "resurrectionTime", 2f),
            "Indicator", indicator, "TextIndicator", text);
        Load(root);
        EngineLoop.Frame();
        Assert.False(indicator.activeSelf);

        // With a 2 second resurrection time, 1.4 seconds remain after 0.6 seconds, yet the text
        // reads 2, so the shown seconds are not rounded down.
        hit.Die();
        EngineLoop.Run(0.6f);
        Assert.True(indicator.activeSelf);
        Assert.Equal("2", text.text);
        // At 2.6 seconds the resurrection time has passed and the indicator is hidden again.
        EngineLoop.Run(2f);
        Assert.False(indicator.activeSelf);
    }
}
