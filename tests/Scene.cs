using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds a scene as Unity loads one: objects inactive, serialized fields set, then activated.
/// Each test starts from an empty engine.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        EngineLoop.Reset();
    }

    /// <summary>An inactive root object, or an active child of parent.</summary>
    protected static GameObject Obj(string name, GameObject parent = null)
    {
        var gameObject = new GameObject(name);
        if (parent == null)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.transform.SetParent(parent.transform, false);
        }
        return gameObject;
    }

    /// <summary>Adds a component and sets its serialized fields from name, value pairs.</summary>
    protected static T Add<T>(GameObject gameObject, params object[] fields) where T : Component
    {
        return Set(gameObject.AddComponent<T>(), fields);
    }

    protected static T Set<T>(T target, params object[] fields) where T : UnityEngine.Object
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            EngineLoop.SetField(target, (string)fields[i], fields[i + 1]);
        }
        return target;
    }

    protected static T Asset<T>(params object[] fields) where T : ScriptableObject
    {
        return Set(ScriptableObject.CreateInstance<T>(), fields);
    }

    protected static void Load(params GameObject[] roots)
    {
        foreach (var root in roots)
        {
            root.SetActive(true);
        }
    }
}
