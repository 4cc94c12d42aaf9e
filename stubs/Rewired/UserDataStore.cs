// Stand-in for the Rewired input library: a small working replacement (the library is not available here). The user data store that keeps the players' keyboard maps in a file.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace Rewired.Data
{
    public abstract class UserDataStore : MonoBehaviour
    {
        public abstract void Save();
        public abstract void Load();
    }

    /// <summary>
    /// Saves every player's keyboard maps as JSON in ControllerMaps.json in the persistent data folder,
    /// and loads them back into the maps (which keep their enabled state).
    /// </summary>
    public class UserDataStore_File : UserDataStore
    {
        public static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "ControllerMaps.json"); }
        }

        public override void Save()
        {
            var data = new SavedMapsData();
            foreach (Player player in ReInput.AllPlayers())
            {
                var saved = new SavedPlayerData { id = player.id };
                foreach (ControllerMap map in player.maps)
                    if (map.controllerType == ControllerType.Keyboard)
                        saved.keyboardMaps.Add(map.ToData());
                data.players.Add(saved);
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(data, Formatting.Indented));
        }

        public override void Load()
        {
            if (!File.Exists(FilePath))
                return;
            SavedMapsData data;
            try
            {
                data = JsonConvert.DeserializeObject<SavedMapsData>(File.ReadAllText(FilePath));
            }
            catch (JsonException e)
            {
                Debug.Log("Rewired: could not read " + FilePath + ": " + e.Message);
                return;
            }
            if (data == null)
                return;
            foreach (Player player in ReInput.AllPlayers())
            {
                SavedPlayerData saved = data.players.Find(p => p.id == player.id);
                if (saved == null)
                    continue;
                foreach (MapData mapData in saved.keyboardMaps)
                {
                    ControllerMap map = player.controllers.maps.GetMap(ControllerType.Keyboard, 0, mapData.category, mapData.layout);
                    if (map != null)
                        map.SetBindings(mapData.bindings ?? new List<BindingData>());
                }
            }
        }
    }
}

// The game's scripts import this namespace but use nothing from it. A namespace with no type in it
// does not exist for another assembly, so it holds one internal, unused type.
namespace Rewired.Data.Mapping
{
    internal static class NamespaceMarker { }
}
