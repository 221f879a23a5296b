using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The world is static: each test starts from an empty one. Objects are built with the example's
// Build helpers, and the hero with its Game scene.
public abstract class World
{
    protected World()
    {
        Engine.Reset();
    }

    protected static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }
}
