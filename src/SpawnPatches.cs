/*
 * A Harmony prefix on SpawnSystem.Spawn swaps some Troll spawns for ForestTrollCreature.Prefab.
 * Swapping happens only for non-event spawns in the Black Forest, at the configured percent
 * chance. The patch replaces the ref spawn data with a modified clone. LastSpawnSwapped records
 * whether the most recent call swapped.
 */
using HarmonyLib;
using UnityEngine;

namespace ForestGammeltroll
{
    internal static class SpawnPatches
    {
        /// <summary>Prefab name we intercept.</summary>
        private const string TrollPrefabName = "Troll";

        public static bool LastSpawnSwapped { get; private set; }

        [HarmonyPatch(typeof(SpawnSystem), "Spawn")]
        private static class SpawnSystem_Spawn
        {
            private static void Prefix(ref SpawnSystem.SpawnData critter, Vector3 spawnPoint, bool eventSpawner)
            {
                // The flag is reset on every call, so it always describes the latest spawn
                // attempt.
                LastSpawnSwapped = false;
                if (eventSpawner || !critter.m_prefab || critter.m_prefab.name != TrollPrefabName)
                    return;
                if (Heightmap.FindBiome(spawnPoint) != Heightmap.Biome.BlackForest)
                    return;

                GameObject forestPrefab = ForestTrollCreature.Prefab;
                // With a chance of 25, only rolls below 25 swap, which is roughly one spawn in
                // four.
                if (!forestPrefab || Random.Range(0f, 100f) >= ForestGammeltroll.SpawnChance.Value)
                    return;

                // The clone keeps the shared spawn-list entry unchanged, so later Troll spawns
                // still use the original prefab.
                SpawnSystem.SpawnData forestSpawn = critter.Clone();
                forestSpawn.m_prefab = forestPrefab;
                if (!ForestGammeltroll.AllowStars.Value)
                    forestSpawn.m_maxLevel = 1;
                critter = forestSpawn;
                LastSpawnSwapped = true;
                Jotunn.Logger.LogInfo($"Spawn swap: Troll -> {forestPrefab.name} at {spawnPoint:F0} " +
                                      $"(zone {ZoneSystem.GetZone(spawnPoint)}, chance {ForestGammeltroll.SpawnChance.Value}%)");
            }
        }
    }
}
