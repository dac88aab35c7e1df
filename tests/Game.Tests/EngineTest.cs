using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game keeps its state in statics: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a clean engine and an empty preferences folder of its own.</summary>
public abstract class EngineTest : IDisposable
{
    protected readonly string dataFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected EngineTest()
    {
        Directory.CreateDirectory(dataFolder);
        Engine.Reset(dataFolder);
    }

    public virtual void Dispose()
    {
        try { Directory.Delete(dataFolder, true); } catch (IOException) { }
    }
}
