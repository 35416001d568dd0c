/*
 * Checks RagdollHelper swapping a character for a pooled ragdoll chosen by damage type, getting
 * up, knock-down from collisions and removal out of view, along with options lookup, SpawnArea
 * weighted picks and normalizing, and the RagdollCreater capsule tool. Scene() fills the shared
 * fields h and hips, and tests that use them call it first. The character's bones have different
 * offsets from the prefab's, so copying the pose can be checked.
 */
using System.Collections.Generic;
using Game.Character;
using Game.Character.CharacterController;
using Game.GlobalComponent;
using SpawnSystem;
using UnityEngine;
using Xunit;
using Changer = RagdollOptions.RagdollChanger;

public class RagdollTests : SceneTest
{
    RagdollHelper h;
    Transform hips;

    /// <summary>
    /// The prefab's Hips and Head bodies start kinematic; the Head is 0.5 above the Hips, and the
    /// Hips serve as both balance anchor and root bone.
    /// </summary>
    static Ragdoll Prefab(string name)
    {
        var root = Obj(name);
        var bone = Obj("Hips", root);
        Add<Rigidbody>(bone, "isKinematic", true);
        Add<Rigidbody>(Obj("Head", bone), "isKinematic", true).transform.localPosition = new Vector3(0, 0.5f, 0);
        return Add<Ragdoll>(root, "animator", Add<Animator>(root), "BalanceAnchor", bone.transform, "_rootBone", bone.transform);
    }

    static Changer Entry(DamageType type, Ragdoll ragdoll)
    {
        return new Changer { HitDamageType = type, ChangedRagdoll = ragdoll };
    }

    static SpawnProbability P(SpawnObject spawnObject, float probability)
    {
        return new SpawnProbability { SpawnObject = spawnObject, Probability = probability };
    }

    /// <summary>
    /// Places the character at (2, 0, 1), turned 30 degrees, with its head tilted, maps Collision
    /// to the RC prefab and falls back to RD, and loads the pool alongside it.
    /// </summary>
    void Scene()
    {
        var ch = Obj("Char");
        ch.transform.position = new Vector3(2, 0, 1);
        ch.transform.rotation = Quaternion.Euler(0, 30, 0);
        var model = Obj("Model", ch);
        hips = Obj("Hips", model).transform;
        hips.localPosition = new Vector3(0, 1, 0);
        var head = Obj("Head", hips.gameObject).transform;
        head.localPosition = new Vector3(0, 0.6f, 0.1f);
        head.localRotation = Quaternion.Euler(20, 0, 0);
        h = Add<RagdollHelper>(ch, "spawnObject", Add<SpawnObject>(ch));
        h.Model = model.transform;
        h.hitEntity = Add<HitEntity>(ch);
        h.Options = Asset<RagdollOptions>("Options", new List<Changer> { Entry(DamageType.Collision, Prefab("RC")) },
            "Default", Prefab("RD"));
        Load(Add<PoolManager>(Obj("Pool")).gameObject, ch);
    }

    [Fact]
    public void KnockDownAndGetUp()
    {
        Scene();
        int raised = 0, returned = 0;
        h.OnRaplace += x => raised++;
        // A Collision hit spawns an RC clone and hides the character.
        h.Raplace(DamageType.Collision);
        var r = h.CurrentRagdoll;
        r.OnReturnModel += x => returned++;
        Assert.False(h.gameObject.activeSelf);
        Assert.Equal("RC(Clone)", r.name);
        var head = r.RootBone.Find("Head");
        // The ragdoll head takes the character head's world pose, so the pose is carried across
        // bone by bone.
        Assert.True(head.position == hips.Find("Head").position && head.rotation == hips.Find("Head").rotation);
        var bodies = r.GetComponentsInChildren<Rigidbody>();
        Assert.Equal(2, bodies.Length);
        // Every body turns non-kinematic and reroutes damage to the character's hit entity.
        foreach (var body in bodies)
        {
            Assert.False(body.isKinematic);
            Assert.Same(h.hitEntity, body.GetComponent<BodyPartDamageReciever>().RerouteEntity);
        }

        var lay = new Vector3(5, 0.2f, 3);
        r.RootBone.position = lay;
        r.RootBone.rotation = Quaternion.Euler(0, 0, -90);
        var anim = r.GetComponent<Animator>();
        // The ragdoll is still loose at 4.9 seconds; by 5.1 seconds the bodies are kinematic and
        // the animator picks RightUp for a -90 degree roll.
        EngineLoop.Run(4.9f);
        Assert.False(bodies[0].isKinematic || anim.enabled);
        EngineLoop.Run(0.2f);
        Assert.All(bodies, b => Assert.True(b.isKinematic));
        Assert.True(anim.enabled && anim.GetBool("RightUp") && !anim.GetBool("LeftUp"));
        Assert.True(r.gameObject.activeSelf);
        // isIdle is set directly so the get-up counts as finished.
        EngineLoop.SetField(r, "isIdle", true);
        EngineLoop.Run(0.1f);
        Assert.False(r.gameObject.activeSelf);
        Assert.Null(h.CurrentRagdoll);
        Assert.True(h.gameObject.activeSelf && h.Model.gameObject.activeSelf);
        // The character comes back at the ragdoll's resting place, with its hips moved there too.
        Assert.True(h.transform.position == lay && hips.position == lay);
        Assert.Equal(1, returned);
        Assert.Equal(1, raised);

        // Reused; no second ragdoll; WakeUp.
        h.Raplace(DamageType.Collision);
        // The pooled instance is reused, and a second Raplace while it lies keeps the same
        // ragdoll.
        Assert.Same(r, h.CurrentRagdoll);
        Assert.False(bodies[0].isKinematic);
        h.Raplace(DamageType.Collision);
        Assert.Same(r, h.CurrentRagdoll);
        r.RootBone.rotation = Quaternion.Euler(0, 0, 90);
        // A +90 degree roll picks LeftUp, and WakeUp starts the get-up at once, without the 5
        // second wait.
        r.WakeUp();
        EngineLoop.Run(0.05f);
        Assert.True(bodies[0].isKinematic && anim.GetBool("LeftUp") && !anim.GetBool("RightUp"));
        Assert.True(r.gameObject.activeSelf);
        EngineLoop.SetField(r, "isIdle", true);
        EngineLoop.Run(0.05f);
        Assert.True(h.gameObject.activeSelf);
        Assert.Equal(2, returned);
    }

    [Fact]
    public void CollisionKnocksDown()
    {
        Scene();
        // Neither collision knocks the character down while each has only an upward-normal
        // contact; once a contact with a forward normal is put first, the same collision does.
        var c = new Collision(new Vector3(0, 0, -12), Vector3.up);
        h.CollisionProcessing(c);
        h.CollisionProcessing(new Collision(new Vector3(0, -10, 0), Vector3.up));
        Assert.Null(h.CurrentRagdoll);
        c.contacts = new[] { new ContactPoint { normal = Vector3.forward }, c.contacts[0] };
        h.CollisionProcessing(c);
        Assert.NotNull(h.CurrentRagdoll);
    }

    [Fact]
    public void RemovedAfterTimeOutOfView()
    {
        Scene();
        var cam = Add<Camera>(Obj("Cam")).gameObject;
        cam.tag = "MainCamera";
        var away = Quaternion.Euler(0, 180, 0);
        // The camera stands behind the character and faces away, so the ragdoll starts out of
        // view.
        cam.transform.position = new Vector3(2, 1, -10);
        cam.transform.rotation = away;
        Load(cam);
        h.Raplace(DamageType.Collision);
        var r = h.CurrentRagdoll;
        h.StartDestroyed(1);
        EngineLoop.Run(0.9f);
        // After the 1 second timer has run out, being in view still keeps the ragdoll.
        cam.transform.rotation = Quaternion.identity;
        EngineLoop.Run(0.5f);
        Assert.True(r.gameObject.activeSelf);
        // Turning away again removes it on the next frame, and the character stays hidden as well.
        cam.transform.rotation = away;
        EngineLoop.Frame();
        Assert.Null(h.CurrentRagdoll);
        Assert.False(r.gameObject.activeSelf || h.gameObject.activeSelf);

        // Pooled again mid wake-up: the new timer still runs.
        h.gameObject.SetActive(true);
        // Reuses the same pooled ragdoll; within 0.5 seconds its animator is enabled again.
        h.Raplace(DamageType.Collision, true, 0.4f);
        Assert.Same(r, h.CurrentRagdoll);
        EngineLoop.Run(0.5f);
        Assert.True(r.GetComponent<Animator>().enabled);
    }

    [Fact]
    public void OptionsByDamageType()
    {
        Ragdoll a = Prefab("A"), b = Prefab("B"), d = Prefab("D");
        var o = Asset<RagdollOptions>("Default", d);
        // The first Collision entry wins over the later one, and an unlisted Melee hit gets the
        // default.
        o.Options.AddRange(new[] { Entry(DamageType.Collision, a), Entry(DamageType.Bullet, b), Entry(DamageType.Collision, b) });
        Assert.Same(a, o.GetRagdoll(DamageType.Collision));
        Assert.Same(b, o.GetRagdoll(DamageType.Bullet));
        Assert.Same(d, o.GetRagdoll(DamageType.Melee));
    }

    [Fact]
    public void SpawnAreaPicksByWeight()
    {
        SpawnObject a = Add<SpawnObject>(Obj("a")), b = Add<SpawnObject>(Obj("b"));
        var list = new List<SpawnProbability> { P(a, 30), P(b, 70) };
        var go = Obj("Area");
        var area = Add<SpawnArea>(go, "_spawnObjects", list);
        Load(go);
        // The fixed seed makes the 1000 picks repeatable; weights 30 and 70 should give about 300
        // picks of a.
        UnityEngine.Random.InitState(1);
        int n = 0;
        for (int i = 0; i < 1000; i++)
        {
            n += area.GeRandomtSpawnObject() == a ? 1 : 0;
        }
        Assert.InRange(n, 250, 350);

        // Weights below the roll: highest probability.
        list[0].Probability = 1e-5f;
        list[1].Probability = 2e-5f;
        // The null entry has the largest weight, yet b is still returned, so entries with no spawn
        // object are passed over.
        list.Add(P(null, 5e-5f));
        for (int i = 0; i < 100; i++)
        {
            Assert.Same(b, area.GeRandomtSpawnObject());
        }
    }

    [Fact]
    public void SpawnAreaNormalizeAndGizmo()
    {
        var b = Add<SpawnObject>(Obj("b"));
        var list = new List<SpawnProbability> { P(Add<SpawnObject>(Obj("a")), 1), P(null, 5), P(null, 2), P(b, 3) };
        var go = Obj("Area");
        go.transform.position = new Vector3(1, 2, 3);
        var area = Add<SpawnArea>(go, "_spawnObjects", list, "_bounds", new Bounds(Vector3.up, new Vector3(4, 2, 4)));
        Load(go);
        // Normalize removes the null entries and rescales the rest to 100: weights 1 and 3 become
        // 25 and 75.
        EngineLoop.ContextMenu(area, "Normalize");
        Assert.Equal(2, list.Count);
        Assert.Equal(25, list[0].Probability, 3);
        Assert.Same(b, list[1].SpawnObject);
        Assert.Equal(75, list[1].Probability, 3);

        // A null object draws nothing; the area's own object draws two shapes at its position plus
        // the bounds center, (1, 2, 3) + (0, 1, 0) = (1, 3, 3).
        EngineLoop.DrawGizmos(null);
        Assert.Empty(Gizmos.Drawn);
        EngineLoop.DrawGizmos(go);
        Assert.Equal(2, Gizmos.Drawn.Count);
        Assert.All(Gizmos.Drawn, d => Assert.True(d.Position == new Vector3(1, 3, 3) && d.Size == new Vector3(4, 2, 4)));
    }

    [Fact]
    public void CreatorConnectsCapsule()
    {
        var arm = Obj("Arm");
        arm.transform.rotation = Quaternion.Euler(0, 90, 0);
        var fore = Obj("Fore", arm);
        fore.transform.localPosition = new Vector3(0.1f, 0.2f, 0.5f);
        // The child sits at local (0.1, 0.2, 0.5). Its largest component, 0.5, picks axis 2 (z)
        // and the height, and the center lies halfway along it at 0.25. The arm's 90 degree turn
        // does not matter because only local values are used.
        EngineLoop.ContextMenu(Add<RagdollCreater>(Obj("C"), "parrent", arm.transform, "child", fore.transform), "Connect Capsule Method");
        var c = arm.GetComponent<CapsuleCollider>();
        Assert.Equal(2, c.direction);
        Assert.Equal(0.5, c.height, 3);
        Assert.Equal(0.1, c.radius, 3);
        Assert.True(c.center == new Vector3(0, 0, 0.25f));
        Assert.NotNull(arm.GetComponent<Rigidbody>());
    }
}
