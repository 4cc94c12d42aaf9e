using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Each test starts the game afresh with its own temporary persistent data folder.</summary>
    public abstract class TestGame : IDisposable
    {
        protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

        protected TestGame()
        {
            Directory.CreateDirectory(dataPath);
            Host.Scenes.Start(dataPath);
        }

        public void Dispose() => Directory.Delete(dataPath, true);
    }
}
