/*
 * On Start, collects every CraftingItem found in Resources and writes their ids and text to a JSON
 * file under the persistent data path. Each entry carries the item's name and description, joined,
 * as its en text, plus an empty pl text.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.IO;

namespace JsonExportert
{
    public class JsonExporter : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
            ItemContainerJson itemsArray = GetItemsArray();
            ExportToJSON(itemsArray);
        }

        ItemContainerJson GetItemsArray()
        {
            // An empty path loads matching assets from all Resources folders.
            CraftingItem[] items = Resources.LoadAll("", typeof(CraftingItem)).Cast<CraftingItem>().ToArray();
            ItemContainerJson container = new ItemContainerJson();

            foreach (var item in items)
            {
                // For example, name Axe and description Cuts wood give "Axe; Cuts wood".
                string descr = item.name + "; " + item.description;
                ItemToJson itemToJson = new ItemToJson(item.id, descr);
                container.items.Add(itemToJson);
            }

            return container;
        }

        void ExportToJSON(ItemContainerJson itemContainer)
        {
            string path = Application.persistentDataPath + "/dane4.json";
            string jsonfile = JsonUtility.ToJson(itemContainer);

            // CreateText creates or truncates the file and is closed at once, so WriteAllText can
            // open it afterwards.
            File.CreateText(path).Close();
            File.WriteAllText(path, jsonfile);
        }

        [System.Serializable]
        public class ItemContainerJson
        {
            public List<ItemToJson> items = new List<ItemToJson>();
        }

        [System.Serializable]
        public class ItemToJson
        {
            public int id;
            public string en;
            public string pl;

            public ItemToJson(int id, string en)
            {
                this.id = id;
                this.en = en;
                pl = "";
            }
        }
    }
}
