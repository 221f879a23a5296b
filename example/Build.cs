using UnityEngine;

/// <summary>
/// Builds objects the way a scene file holds them: named objects with components whose serialized
/// fields are filled by name.
/// </summary>
public static class Build
{
    public static GameObject Obj(string name, float x = 0, float y = 0, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    // Fills fields given as name, value pairs.
    public static T Set<T>(T target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            Engine.Set(target, (string)fields[i], fields[i + 1]);
        }
        return target;
    }

    public static T Add<T>(GameObject go, params object[] fields) where T : Component, new()
    {
        return Set(go.AddComponent<T>(), fields);
    }

    public static GameObject Box(string name, float x, float y, int layer = 0, string tag = "Untagged", Transform parent = null)
    {
        GameObject go = Obj(name, x, y, parent);
        go.layer = layer;
        go.tag = tag;
        go.AddComponent<BoxCollider2D>();
        return go;
    }

    public static GameObject Prefab(string name)
    {
        return Engine.Prefab(new GameObject(name));
    }
}
