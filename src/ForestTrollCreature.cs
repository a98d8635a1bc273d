using Jotunn.Managers;
using UnityEngine;

namespace ForestGammeltroll
{
    /// <summary>
    /// The Forest Gammeltroll: a clone of the vanilla Troll made through Jotunn and registered
    /// with its PrefabManager, and the check that tells it and its spawned copies from Trolls.
    /// </summary>
    internal static class ForestTrollCreature
    {
        public const string PrefabName = "ForestGammeltroll";
        public const string DisplayName = "Forest Gammeltroll";

        public static GameObject Prefab { get; private set; }

        public static void Create()
        {
            GameObject prefab = PrefabManager.Instance.CreateClonedPrefab(PrefabName, "Troll");
            prefab.GetComponent<Character>().m_name = DisplayName;
            PrefabManager.Instance.AddPrefab(prefab);
            Prefab = prefab;
            Jotunn.Logger.LogInfo($"Created {PrefabName} from the vanilla Troll");
        }

        public static bool IsForestTroll(Character character)
        {
            return character && character.m_name == DisplayName;
        }
    }
}
