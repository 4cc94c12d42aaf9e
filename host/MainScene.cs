using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The prefabs the Main scene and the item assets name.</summary>
        static void MainPrefabs()
        {
        }

        /// <summary>Main: the game world, the player and the HUD.</summary>
        static void MainScene()
        {
        }
    }
}
