using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The world is static: each test starts from an empty one.
public abstract class World
{
    protected World()
    {
        Engine.Reset();
    }

    protected static GameObject Obj(string name, float x = 0, float y = 0, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    // Fills fields given as name, value pairs.
    protected static T Set<T>(T target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            Engine.Set(target, (string)fields[i], fields[i + 1]);
        }
        return target;
    }

    protected static T Add<T>(GameObject go, params object[] fields) where T : Component, new()
    {
        return Set(go.AddComponent<T>(), fields);
    }

    protected static GameObject Box(string name, float x, float y, int layer = 0, string tag = "Untagged")
    {
        GameObject go = Obj(name, x, y);
        go.layer = layer;
        go.tag = tag;
        go.AddComponent<BoxCollider2D>();
        return go;
    }
}
