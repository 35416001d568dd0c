/*
 * Tests gameplay tool components in a simulated scene: a lighting manager that shows and turns
 * part of its lights, a traffic density slider, a superspeed gauge, FastMath geometry helpers,
 * extension methods and collider gizmos. Each test builds objects with Obj, Add and Set, calls
 * Load, then moves the engine forward with EngineLoop.Frame or Run before inspecting state. Gizmo
 * tests read what was recorded into Gizmos.Drawn during a draw pass. Static settings such as
 * Time.timeScale and Application.isPlaying are restored after being changed.
 */
using System.Collections.Generic;
using System.Linq;
using Game.GlobalComponent.Quality;
using Game.Tools;
using Game.Traffic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ToolTests : SceneTest
{
    static Transform[] Lights(GameObject root, out LightingManager manager, float force)
    {
        // Ten child transforms, so the Shown strings below have one digit per light in list order.
        var lights = Enumerable.Range(0, 10).Select(i => Obj("l" + i, root).transform).ToArray();
        var menu = root.AddComponent<LightingMenu>();
        // The manager is fetched rather than added, so it must already be on root once
        // LightingMenu is added.
        manager = Set(root.GetComponent<LightingManager>(), "rotatables", lights.ToList());
        Set(menu, "Force", force);
        Load(root);
        EngineLoop.Frame();
        return lights;
    }

    static string Shown(Transform[] lights)
    {
        return string.Concat(lights.Select(l => l.gameObject.activeSelf ? "1" : "0"));
    }

    [Fact]
    public void LightingForce()
    {
        var lights = Lights(Obj("L"), out var manager, 0.4f);
        // Force 0.4 shows the last two lights and 0.9 the last seven, so lights switch on from the
        // end of the list.
        Assert.Equal("0000000011", Shown(lights));
        manager.Force = 0.9f;
        Assert.Equal("0001111111", Shown(lights));
        manager.Force = 2f;
        // Force is clamped into the range 0 to 1: 2 reads back as 1 with every light shown, and -1
        // as 0 with none shown.
        Assert.Equal(1f, manager.Force);
        Assert.Equal("1111111111", Shown(lights));
        manager.Force = -1f;
        Assert.Equal(0f, manager.Force);
        Assert.Equal("0000000000", Shown(lights));
    }

    [Fact]
    public void LightingTurns()
    {
        var lights = Lights(Obj("L"), out _, 0.4f);
        EngineLoop.Run(1f);
        var turned = lights.Select(l => l.rotation).ToArray();
        // After one second only the two shown lights have turned, and the hidden ones keep the
        // identity rotation.
        Assert.True(turned[8] != Quaternion.identity && turned[9] != Quaternion.identity);
        Assert.All(lights.Take(8), l => Assert.True(l.rotation == Quaternion.identity));
        // With timeScale 0 the rotation must not change, so turning follows scaled time.
        Time.timeScale = 0f;
        EngineLoop.Run(1f);
        Assert.True(lights[8].rotation == turned[8] && lights[9].rotation == turned[9]);
        Time.timeScale = 1f;
        EngineLoop.Frame();
        Assert.True(lights[8].rotation != turned[8] && lights[9].rotation != turned[9]);
    }

    [Fact]
    public void TrafficDensity()
    {
        // Seeds the pedestrian count so the slider must pick up 5 when it loads.
        QualityManager.SetCountPedestrians(5);
        var go = Obj("T");
        var slider = Add<Slider>(go);
        var traffic = Add<TrafficSlider>(go);
        Load(go);
        EngineLoop.Frame();
        Assert.Equal(5f, slider.value);
        // 2.9 gives 2 for both pedestrians and vehicles, so the value is cut down to a whole
        // number and applied to both counts.
        traffic.ChangeDensity(2.9f);
        Assert.Equal(2, QualityManager.CountPedestrians);
        Assert.Equal(2, QualityManager.CountVehicles);
    }

    [Fact]
    public void SuperspeedGauge()
    {
        var go = Obj("S");
        var manager = Add<SuperspeedManager>(go, "duration", 1f);
        var image = Add<Image>(go);
        Add<SuperspeedIndicator>(go, "image", image, "superspeedManager", manager);
        var lone = Add<Image>(Obj("I", go));
        lone.fillAmount = 0.3f;
        // This indicator has no manager, so its image must keep the fill of 0.3 that was set by
        // hand.
        Add<SuperspeedIndicator>(lone.gameObject, "image", lone);
        Load(go);
        EngineLoop.Run(0.5f);
        // Half of the one-second duration leaves about half the gauge. The range allows for frame
        // steps.
        Assert.InRange(image.fillAmount, 0.47f, 0.53f);
        EngineLoop.Run(1f);
        // Once the duration has passed the fill is 0.
        Assert.Equal(0f, image.fillAmount);
        Assert.Equal(0.3f, lone.fillAmount);
    }

    [Fact]
    public void Geometry()
    {
        var rect = new Rect(0, 0, 1, 1);
        // A line from the rect's centre toward (2, 0.5) leaves the unit rect at its right edge,
        // (1, 0.5).
        Assert.True(FastMath.LineIntersectionRect(new Vector3(0.5f, 0.5f), new Vector3(2, 0.5f), rect) == new Vector3(1, 0.5f));
        // A line lying wholly outside the rect returns Vector3.zero.
        Assert.True(FastMath.LineIntersectionRect(new Vector3(2, 2), new Vector3(3, 3), rect) == Vector3.zero);
        Assert.True(FastMath.Intersects(Vector3.zero, new Vector3(2, 0), new Vector3(1, -1), new Vector3(1, 1), out var hit));
        Assert.True(hit == new Vector3(1, 0));
        // Parallel segments, a crossing line past the first segment's end, and a segment lying
        // above the first all report no hit.
        Assert.False(FastMath.Intersects(Vector3.zero, new Vector3(1, 0), new Vector3(0, 1), new Vector3(1, 1), out _));
        Assert.False(FastMath.Intersects(Vector3.zero, new Vector3(1, 0), new Vector3(2, -1), new Vector3(2, 1), out _));
        Assert.False(FastMath.Intersects(Vector3.zero, new Vector3(2, 0), new Vector3(1, 1), new Vector3(1, 2), out _));
        // A point on the edge x = 1 counts as inside, while 1.01 does not.
        Assert.True(FastMath.PointInRect(new Vector3(1, 0.5f), rect));
        Assert.False(FastMath.PointInRect(new Vector3(1.01f, 0.5f), rect));
        // (3, 4, 0) has length 5, so scaling it to length 10 gives (6, 8, 0).
        Assert.True(FastMath.SetVectorLength(new Vector3(3, 4, 0), 10) == new Vector3(6, 8, 0));
    }

    [Fact]
    public void Extensions()
    {
        var go = Obj("E");
        // A null GameObject gives null instead of throwing.
        Assert.Null(((GameObject)null).MyGetComponent<Image>());
        Assert.Null(go.MyGetComponent<Image>());
        Assert.Same(go.AddComponent<Image>(), go.MyGetComponent<Image>());

        var kids = new[] { Obj("a", go), Obj("b", go) };
        // childCount drops to 0 at once, but the children are only gone after the following frame.
        go.transform.DestroyChildrens();
        Assert.Equal(0, go.transform.childCount);
        EngineLoop.Frame();
        Assert.All(kids, k => Assert.True(k == null));
        kids = new[] { Obj("a", go), Obj("b", go) };
        // Outside play mode the children are destroyed at once, without a frame. isPlaying is
        // restored in finally because it is static.
        Application.isPlaying = false;
        try
        {
            go.transform.DestroyChildrens();
        }
        finally
        {
            Application.isPlaying = true;
        }
        Assert.Equal(0, go.transform.childCount);
        Assert.All(kids, k => Assert.True(k == null));

        // Sets layers 3 and 5, so 5 is in the mask and 4 is not.
        LayerMask mask = (1 << 3) | (1 << 5);
        Assert.True(mask.LayerInMask(5));
        Assert.False(mask.LayerInMask(4));
    }

    static List<Gizmos.Draw> Draw(GameObject selected)
    {
        // Cleared first so the list holds only this pass's draws.
        Gizmos.Drawn.Clear();
        EngineLoop.DrawGizmos(selected);
        return Gizmos.Drawn.ToList();
    }

    GameObject Gizmo<T>(Mesh mesh) where T : Collider
    {
        var go = Obj(typeof(T).Name);
        // The shared position (1, 2, 3) makes the expected gizmo positions easy to check.
        go.transform.position = new Vector3(1, 2, 3);
        Add<ColliderValueGizmo>(go, "mesh", mesh, "collider", go.AddComponent<T>());
        Load(go);
        return go;
    }

    [Fact]
    public void ColliderGizmo()
    {
        var mesh = new Mesh();
        var box = Gizmo<BoxCollider>(mesh);
        var c = box.GetComponent<BoxCollider>();
        c.center = new Vector3(0, 1, 0);
        c.size = new Vector3(2, 3, 4);
        var meshed = Gizmo<MeshCollider>(mesh);
        var capsule = Gizmo<CapsuleCollider>(mesh);
        // Nothing is drawn when no object is selected.
        Assert.Empty(Draw(null));
        var d = Assert.Single(Draw(box));
        Assert.Same(mesh, d.Mesh);
        // The box is drawn at the transform position plus its centre, (1, 2, 3) + (0, 1, 0) = (1,
        // 3, 3), at the collider's size.
        Assert.True(d.Position == new Vector3(1, 3, 3) && d.Size == c.size);
        d = Assert.Single(Draw(meshed));
        // A mesh collider is drawn at the transform position with unit size. A capsule collider
        // draws nothing.
        Assert.True(d.Position == new Vector3(1, 2, 3) && d.Size == Vector3.one);
        Assert.Empty(Draw(capsule));
    }

    [Fact]
    public void AllBoxColliders()
    {
        var root = Obj("R");
        var all = Add<DrawAllBoxColliders>(root, "m_Draw", true);
        var a = Obj("a", root);
        a.transform.localPosition = new Vector3(1, 0, 0);
        a.transform.localScale = new Vector3(2, 2, 2);
        var b = Obj("b", a);
        b.transform.localPosition = Vector3.up;
        var boxes = new[] { a.AddComponent<BoxCollider>(), b.AddComponent<BoxCollider>() };
        boxes[0].center = new Vector3(0, 1, 0);
        boxes[1].size = new Vector3(1, 2, 3);
        Obj("c", root).AddComponent<CapsuleCollider>();
        Load(root);
        var drawn = Draw(null);
        // Only the two box colliders are drawn, in hierarchy order, and the capsule is skipped.
        // Nothing is selected, so this does not depend on selection.
        Assert.Equal(2, drawn.Count);
        for (int i = 0; i < 2; i++)
        {
            // Each box is drawn with its own local-to-world matrix and its local centre and size,
            // so parent scale and offset come from the matrix.
            Assert.Equal(boxes[i].transform.localToWorldMatrix, drawn[i].Matrix);
            Assert.True(drawn[i].Position == boxes[i].center && drawn[i].Size == boxes[i].size);
        }
        // Turning m_Draw off stops all drawing.
        all.m_Draw = false;
        Assert.Empty(Draw(null));
    }
}
