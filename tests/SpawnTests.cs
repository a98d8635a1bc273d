/*
 * Drives SpawnSystem.Spawn and the fgt_testspawn command through the first spawner of the first
 * spawn list in the loaded game, which these tests treat as the Troll entry. Settings and the
 * cheat flag are changed inside each test and reset in finally blocks to the defaults that the
 * load test expects. A removed entry is added back, because the whole Game collection shares this
 * state.
 */
using ForestGammeltroll;
using UnityEngine;
using Xunit;
using Plugin = ForestGammeltroll.ForestGammeltroll;

[Collection("Game")]
public class SpawnTests
{
    /// <summary>
    /// The first SpawnSystem among all loaded objects, inactive ones included.
    /// </summary>
    private readonly SpawnSystem spawnSystem = Resources.FindObjectsOfTypeAll<SpawnSystem>()[0];
    private SpawnSystemList List => spawnSystem.m_spawnLists[0];

    private bool SpawnsForestTroll(SpawnSystem.SpawnData entry, Vector3 point, bool eventSpawner) =>
        ForestTrollCreature.IsForestTroll(spawnSystem.Spawn(entry, point, eventSpawner).GetComponent<Character>());

    [Fact]
    public void SwapFollowsBiomeChanceEventAndStars()
    {
        SpawnSystem.SpawnData entry = List.m_spawners[0];
        GameObject troll = entry.m_prefab;
        Vector3 forest = new Vector3(1500f, 0f, 0f), meadows = new Vector3(100f, 0f, 0f);
        try
        {
            Plugin.SpawnChance.Value = 100f;
            Assert.True(SpawnsForestTroll(entry, forest, false));
            // Swapping must not rewrite the shared spawn entry: its prefab and its max level stay
            // as they were.
            Assert.Same(troll, entry.m_prefab);
            Assert.Equal(3, entry.m_maxLevel);
            Assert.False(SpawnsForestTroll(entry, meadows, false));
            // Event spawns are expected to stay Trolls, even in Black Forest at a chance of 100
            // percent.
            Assert.False(SpawnsForestTroll(entry, forest, true));

            Plugin.AllowStars.Value = false;
            // With stars off, every one of 20 swapped spawns must come out at level 1.
            for (int i = 0; i < 20; i++)
                Assert.Equal(1, spawnSystem.Spawn(entry, forest, false).GetComponent<Character>().m_level);

            Plugin.SpawnChance.Value = 0f;
            Assert.False(SpawnsForestTroll(entry, forest, false));
        }
        finally
        {
            Plugin.SpawnChance.Value = 25f;
            Plugin.AllowStars.Value = true;
        }
    }

    [Fact]
    public void TestSpawnCommandReportsEachSpawnThroughTheConsole()
    {
        Terminal terminal = new Terminal();
        SpawnSystem.SpawnData entry = List.m_spawners[0];
        try
        {
            Terminal.m_cheat = false;
            terminal.TryRunCommand("fgt_testspawn 3");
            Assert.Contains("cheat", Assert.Single(terminal.m_lines));

            Terminal.m_cheat = true;
            Plugin.SpawnChance.Value = 100f;
            terminal.m_lines.Clear();
            terminal.TryRunCommand("fgt_testspawn 3");
            // There are three result lines plus a summary, and each spawn either lands in Black
            // Forest and is swapped or lands in Meadows and is not.
            Assert.Equal(4, terminal.m_lines.Count);
            int swapped = terminal.m_lines.Count(l => l.EndsWith("in BlackForest: Forest Gammeltroll"));
            Assert.Equal(3 - swapped, terminal.m_lines.Count(l => l.EndsWith("in Meadows: Troll (not Black Forest, never swapped)")));
            Assert.StartsWith($"Ran 3 Troll spawn(s) through SpawnSystem.Spawn: {swapped} swapped", terminal.m_lines[3]);

            terminal.m_lines.Clear();
            terminal.TryRunCommand("fgt_testspawn 500");
            // A request for 500 gives 51 lines, so the count is expected to be capped at 50 spawns
            // plus the summary.
            Assert.Equal(51, terminal.m_lines.Count);

            List.m_spawners.Remove(entry);
            terminal.m_lines.Clear();
            terminal.TryRunCommand("fgt_testspawn");
            Assert.Equal("No SpawnSystem with a Troll entry found near you", Assert.Single(terminal.m_lines));
        }
        finally
        {
            if (!List.m_spawners.Contains(entry))
                List.m_spawners.Add(entry);
            Plugin.SpawnChance.Value = 25f;
            Terminal.m_cheat = false;
        }
    }
}
