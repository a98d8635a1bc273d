using System;
using System.Collections.Generic;
using System.Linq;
using HarmonyLib;
using Jotunn.Entities;
using UnityEngine;

namespace ForestGammeltroll
{
    /// <summary>
    /// fgt_testspawn [count]: spawn Troll(s) near you by running the actual SpawnSystem.Spawn
    /// pipeline (same path as the open-world spawn caller), then report whether the swap happened.
    /// Requires cheats. Reports to the console.
    /// </summary>
    internal class TestSpawnCommand : ConsoleCommand
    {
        private const int MaxCount = 50;

        public override string Name => "fgt_testspawn";
        public override string Help => $"[count] Spawn Trolls through the Black Forest open-world spawn path (max {MaxCount}); each rolls the swap chance";
        public override bool IsCheat => true;

        public override void Run(string[] args, Terminal context)
        {
            var player = Player.m_localPlayer;
            if (!player) return;

            int count = args.Length > 0 && int.TryParse(args[0], out var c) ? Mathf.Clamp(c, 1, MaxCount) : 1;

            // live SpawnSystem instances are private static
            var instances = AccessTools.Field(typeof(SpawnSystem), "m_instances")?.GetValue(null) as List<SpawnSystem>;
            var spawnSystem = instances?.Where(s => s).OrderBy(s => Vector3.Distance(s.transform.position, player.transform.position)).FirstOrDefault();
            var data = spawnSystem?.m_spawnLists.SelectMany(l => l.m_spawners)
                .FirstOrDefault(s => s.m_prefab && s.m_prefab.name == "Troll"); // the SpawnData the vanilla Troll entry uses
            if (data == null)
            {
                context?.AddString("No SpawnSystem with a Troll entry found near you");
                return;
            }

            var spawnMethod = AccessTools.Method(typeof(SpawnSystem), nameof(SpawnSystem.Spawn));
            int swapped = 0;

            for (int i = 0; i < count; i++)
            {
                // 10m circle around the point 30m ahead in the facing direction, snapped to the ground
                var ring = UnityEngine.Random.insideUnitCircle * 10f;
                var pos = player.transform.position + player.transform.forward * 30f + new Vector3(ring.x, 0, ring.y);
                pos.y = ZoneSystem.instance.GetGroundHeight(pos) + 0.5f;

                spawnMethod.Invoke(spawnSystem, new object[] { data, pos, false });

                var biome = Heightmap.FindBiome(pos);
                if (SpawnPatches.LastSpawnSwapped) swapped++;
                context?.AddString($"  #{i + 1} at {pos:F0} in {biome}: " +
                                   (SpawnPatches.LastSpawnSwapped ? "Forest Gammeltroll" : "Troll") +
                                   (biome != Heightmap.Biome.BlackForest ? " (not Black Forest, never swapped)" : ""));
            }

            context?.AddString($"Ran {count} Troll spawn(s) through SpawnSystem.Spawn: {swapped} swapped " +
                               $"(SpawnChance {ForestGammeltroll.SpawnChance.Value}%)");
        }
    }
}
