// Stand-in for Jotunn: its logger, prefab and command managers and console commands.
using System;
using System.Collections.Generic;
using Jotunn.Entities;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Jotunn
{
    public static class Logger
    {
        public static void LogInfo(object data) => Console.WriteLine($"[Info   : Jotunn] {data}");
        public static void LogWarning(object data) => Console.WriteLine($"[Warning: Jotunn] {data}");
        public static void LogError(object data) => Console.WriteLine($"[Error  : Jotunn] {data}");
    }
}

namespace Jotunn.Entities
{
    public abstract class ConsoleCommand
    {
        public abstract string Name { get; }
        public abstract string Help { get; }
        public virtual bool IsCheat => false;
        public abstract void Run(string[] args, Terminal context);
    }
}

namespace Jotunn.Managers
{
    public class PrefabManager
    {
        public static readonly PrefabManager Instance = new PrefabManager();
        private readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static event Action OnVanillaPrefabsAvailable;

        internal static void VanillaPrefabsAvailable() => OnVanillaPrefabsAvailable?.Invoke();

        public void AddPrefab(GameObject prefab) => prefabs[prefab.name] = prefab;

        public GameObject GetPrefab(string name)
        {
            if (prefabs.TryGetValue(name, out GameObject prefab))
                return prefab;
            return Cache.GetPrefabs(typeof(GameObject)).TryGetValue(name, out Object vanilla) ? (GameObject)vanilla : null;
        }

        public GameObject CreateClonedPrefab(string name, string baseName)
        {
            GameObject clone = Object.Instantiate(GetPrefab(baseName));
            clone.name = name;
            return clone;
        }

        public static class Cache
        {
            // Every loaded object of the type, by name.
            public static Dictionary<string, Object> GetPrefabs(Type type)
            {
                // In this stub, each call rebuilds the dictionary from every object created so far
                // and keeps the first object for each name. Jotunn's cache keeps the built
                // dictionary per type between calls.
                Dictionary<string, Object> found = new Dictionary<string, Object>();
                foreach (Object o in Resources.FindObjectsOfTypeAll(type))
                {
                    if (!found.ContainsKey(o.name))
                        found[o.name] = o;
                }
                return found;
            }
        }
    }

    public class CommandManager
    {
        public static readonly CommandManager Instance = new CommandManager();

        public void AddConsoleCommand(ConsoleCommand command) => Terminal.commands[command.Name] = (command.IsCheat, command.Run);
    }
}
