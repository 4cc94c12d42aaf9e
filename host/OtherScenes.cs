using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>Load: the loading screen between the game and a save.</summary>
        static void Load()
        {
        }

        /// <summary>Dead: the death screen.</summary>
        static void Dead()
        {
        }

        /// <summary>EndProlog: the end of the prologue.</summary>
        static void EndProlog()
        {
        }
    }
}
