using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The world is static: each test starts from an empty one, and fails when a script callback threw
// during it. Objects are built with the example's Build helpers, and the hero with its Game scene.
public abstract class World : IDisposable
{
    protected World()
    {
        Engine.Reset();
    }

    public void Dispose()
    {
        Assert.Empty(Engine.Errors);
    }

    protected static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }
}
