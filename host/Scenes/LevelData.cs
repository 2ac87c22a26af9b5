// Host (engine's part): loads the level database asset. The game ships its levels as src/Data/levels.json
// (copied beside the program as Data/levels.json); this reads it into the ScriptableObjects the scenes
// reference (LevelDatabase -> CategoryGroup -> OneLineCategory -> OneLineLevel), as the engine loads an asset.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Host.Scenes
{
    internal static class LevelData
    {
        public static string FilePath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Data", "levels.json"); }
        }

        /// <summary>The level database and the daily pack of the calendar.</summary>
        public static LevelDatabase Load(out OneLineCategory daily)
        {
            var root = JObject.Parse(File.ReadAllText(FilePath));
            var database = ScriptableObject.CreateInstance<LevelDatabase>();
            database.name = "LevelDatabase";
            database.CategoryGroups = new List<CategoryGroup>();
            foreach (JObject groupJson in root["CategoryGroups"])
            {
                var group = ScriptableObject.CreateInstance<CategoryGroup>();
                group.Name = (string) groupJson["Name"];
                group.name = group.Name;
                group.Condition = groupJson["Condition"].ToObject<UnlockCondion>();
                group.Categories = new List<Category>();
                foreach (JObject categoryJson in groupJson["Categories"])
                {
                    group.Categories.Add(LoadCategory(categoryJson));
                }
                database.CategoryGroups.Add(group);
            }

            daily = root["Daily"] != null ? LoadCategory((JObject) root["Daily"]) : null;
            return database;
        }

        static OneLineCategory LoadCategory(JObject json)
        {
            var category = ScriptableObject.CreateInstance<OneLineCategory>();
            category.Name = (string) json["Name"];
            category.name = category.Name;
            if (json["Condition"] != null)
            {
                category.Condition = json["Condition"].ToObject<UnlockCondion>();
            }
            if (json["LevelCondition"] != null)
            {
                category.LevelCondition = json["LevelCondition"].ToObject<UnlockCondion>();
            }
            category.Levels = json["Levels"].ToObject<List<OneLineLevel>>();
            return category;
        }
    }
}
