// Stand-in for the Rewired input library: a small working replacement (the library is not available here). The shapes of InputConfig.json and of the saved maps file.
using System.Collections.Generic;

namespace Rewired
{
    /// <summary>
    /// The game's input configuration, read from the embedded InputConfig.json.
    /// Every player in "players" gets one keyboard map per entry of "keyboardMaps".
    /// </summary>
    internal class InputConfigData
    {
        public List<string> players = new List<string>();
        public List<string> categories = new List<string>();
        public List<string> layouts = new List<string>();
        public List<ActionData> actions = new List<ActionData>();
        public List<MapData> keyboardMaps = new List<MapData>();
    }

    internal class ActionData
    {
        public int id = -1;
        public string name = "";
        public string type = "Button";
    }

    internal class MapData
    {
        public string category;
        public string layout;
        public List<BindingData> bindings = new List<BindingData>();
    }

    internal class BindingData
    {
        public string action;
        public string key;
        public string contribution = "Positive";
        public string axisRange = "Positive";
    }

    /// <summary>
    /// What the user data store writes: each player's keyboard maps.
    /// </summary>
    internal class SavedMapsData
    {
        public List<SavedPlayerData> players = new List<SavedPlayerData>();
    }

    internal class SavedPlayerData
    {
        public int id;
        public List<MapData> keyboardMaps = new List<MapData>();
    }
}
