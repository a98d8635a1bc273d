/*
 * Checks the plug-in as loaded once by GameFixture: its setting defaults, its two console
 * commands, the cloned creature and how it is told apart from a Troll, damage scaling for its
 * attacks, the skipped Star Level System tint, gating of the compat patch, and the dump file. The
 * whole collection shares one loaded game, so tests that change the prefab or the plug-in registry
 * restore it in a finally block.
 */
using BepInEx;
using BepInEx.Bootstrap;
using ForestGammeltroll;
using HarmonyLib;
using Jotunn.Managers;
using StarLevelSystem.modules;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Plugin = ForestGammeltroll.ForestGammeltroll;

[Collection("Game")]
public class PluginTests
{
    private static GameObject Troll => PrefabManager.Instance.GetPrefab("Troll");

    [Fact]
    public void LoadBindsSettingsRegistersCommandsAndMakesTheCreature()
    {
        Assert.Equal(25f, Plugin.SpawnChance.Value);
        Assert.Equal(1.5f, Plugin.DamageMultiplier.Value);
        Assert.True(Plugin.AllowStars.Value);
        // fgt_testspawn is expected to need cheats, while fgt_dump runs without them.
        Assert.True(Terminal.commands["fgt_testspawn"].isCheat);
        Assert.False(Terminal.commands["fgt_dump"].isCheat);

        GameObject prefab = ForestTrollCreature.Prefab;
        Assert.Contains("Gammel", prefab.name);
        Assert.Same(prefab, PrefabManager.Instance.GetPrefab(prefab.name));
        Assert.Equal("Forest Gammeltroll", prefab.GetComponent<Character>().m_name);
        Assert.True(ForestTrollCreature.IsForestTroll(prefab.GetComponent<Character>()));
        // A spawned copy must still pass, so the check cannot rest on being the prefab object
        // itself.
        Assert.True(ForestTrollCreature.IsForestTroll(Object.Instantiate(prefab).GetComponent<Character>()));
        Assert.False(ForestTrollCreature.IsForestTroll(Troll.GetComponent<Character>()));
        Assert.False(ForestTrollCreature.IsForestTroll(null));
    }

    /// <summary>
    /// Sets only blunt on the hit's m_damage, so every other damage type stays at its default.
    /// </summary>
    private static HitData Hit(float blunt) => new HitData { m_damage = { m_blunt = blunt } };

    [Fact]
    public void ForestTrollDamageIsScaledOnceAndOthersAreUntouched()
    {
        Humanoid gammel = Object.Instantiate(ForestTrollCreature.Prefab).GetComponent<Humanoid>();
        Humanoid troll = Object.Instantiate(Troll).GetComponent<Humanoid>();

        HitData gammelHit = Hit(70f), trollHit = Hit(70f);
        new Attack { m_character = gammel }.ModifyDamage(gammelHit);
        new Attack { m_character = troll }.ModifyDamage(trollHit);
        // 70 blunt times the default multiplier of 1.5 gives 105 for the clone, while the Troll
        // keeps 70.
        Assert.Equal(105f, gammelHit.m_damage.m_blunt);
        Assert.Equal(70f, trollHit.m_damage.m_blunt);

        Aoe mergedAoe = new GameObject("aoe").AddComponent<Aoe>();
        // An Aoe that takes the attack's settings must keep 105, without scaling the already
        // scaled hit a second time.
        mergedAoe.Setup(gammel, gammelHit);
        Assert.Equal(105f, mergedAoe.m_damage.m_blunt);
        Aoe ownAoe = new GameObject("aoe").AddComponent<Aoe>();
        ownAoe.m_useAttackSettings = false;
        ownAoe.m_damage.m_fire = 40f;
        ownAoe.Setup(gammel, gammelHit);
        // An Aoe with its own damage is scaled instead: 40 fire times 1.5 is 60.
        Assert.Equal(60f, ownAoe.m_damage.m_fire);

        Projectile withHit = new GameObject("projectile").AddComponent<Projectile>();
        withHit.Setup(gammel, gammelHit);
        Assert.Equal(105f, withHit.m_damage.m_blunt);
        Projectile withoutHit = new GameObject("projectile").AddComponent<Projectile>();
        withoutHit.m_damage.m_pierce = 40f;
        // With no hit, the projectile's own 40 pierce is expected to be scaled to 60.
        withoutHit.Setup(gammel, null);
        Assert.Equal(60f, withoutHit.m_damage.m_pierce);
    }

    /// <summary>
    /// Reads sharedMaterials, which after Renderer.materials has been touched are the instance's
    /// own copies, so tinting an instance never shows on the prefab.
    /// </summary>
    private static Color ColorOf(GameObject creature) =>
        creature.GetComponentsInChildren<Renderer>()[0].sharedMaterials[0].GetColor(Shader.PropertyToID("_Color"));

    [Fact]
    public void StarLevelSystemColorizationSkipsForestTrolls()
    {
        GameObject gammel = Object.Instantiate(ForestTrollCreature.Prefab), troll = Object.Instantiate(Troll);
        Colorization.ApplyColorizationWithoutLevelEffects(gammel);
        Colorization.ApplyColorizationWithoutLevelEffects(troll);
        // The clone keeps the prefab's colour, so its colorization was skipped, while the plain
        // Troll copy is tinted.
        Assert.Equal(ColorOf(Troll), ColorOf(gammel));
        Assert.NotEqual(ColorOf(Troll), ColorOf(troll));
    }

    [Fact]
    public void WithoutStarLevelSystemApplyPatchesNothing()
    {
        // Unregisters Star Level System so that Apply sees it as absent; the finally block
        // restores the entry GameFixture added, which the rest of the collection needs.
        Chainloader.PluginInfos.Remove(StarLevelSystemCompat.PluginGUID);
        try
        {
            Harmony harmony = new Harmony("tests");
            StarLevelSystemCompat.Apply(harmony);
            Assert.Empty(harmony.GetPatchedMethods());
        }
        finally
        {
            Chainloader.PluginInfos[StarLevelSystemCompat.PluginGUID] = new PluginInfo();
        }
    }

    [Fact]
    public void DumpCommandWritesEverySection()
    {
        Humanoid gammel = ForestTrollCreature.Prefab.GetComponent<Humanoid>();
        GameObject bomb = new GameObject("troll_bomb");
        bomb.AddComponent<DeathItem>().m_destroyEffect = new GameObject("fx_bomb_destroy");
        // Gives the shared prefab a random weapon whose DeathItem links an effect, so the dump
        // must follow the chain from creature to weapon to effect; the weapon is cleared
        // afterwards because the prefab is shared.
        gammel.m_randomWeapon = new[] { bomb };
        try
        {
            new Terminal().TryRunCommand("fgt_dump");
        }
        finally
        {
            gammel.m_randomWeapon = new GameObject[0];
        }
        string dump = File.ReadAllText(Path.Combine(Paths.BepInExRootPath, PrefabDumper.DumpFileName));
        string candidates = dump.Substring(0, dump.IndexOf("SPAWN REFERENCES"));

        Assert.Contains("\n  ForestGammeltroll  m_name=\"Forest Gammeltroll\"", candidates);
        Assert.Contains("\n  Troll  m_name=", candidates);
        Assert.DoesNotContain("Greyling", candidates);
        Assert.Contains("SpawnSystemList 'BlackForestSpawns': name='Troll' prefab=Troll biome=BlackForest", dump);
        string full = dump.Substring(dump.IndexOf("FULL DUMP: ForestGammeltroll"));
        // Only the text before DEATH CHAIN is checked, so the material line must belong to the
        // creature itself.
        Assert.Contains("material[0] = 'troll' shader='Custom/Creature'", full.Substring(0, full.IndexOf("DEATH CHAIN")));
        Assert.Contains("_Color (Color, \"Color\") = RGBA(", full);
        Assert.Contains("Linked prefab: Troll_ragdoll  (via ForestGammeltroll.m_deathEffects.m_effectPrefabs[0].m_prefab)", dump);
        Assert.Contains("COMPARISON: regular Troll", dump);
        Assert.Contains("[m_defaultItems] troll_punch", dump);
        Assert.Contains("Linked prefab: fx_bomb_destroy  (via troll_bomb.m_destroyEffect)", dump);
    }

    /// <summary>
    /// An ItemDrop subclass with an extra GameObject field, which the dump is expected to list as a
    /// linked prefab.
    /// </summary>
    private class DeathItem : ItemDrop
    {
        public GameObject m_destroyEffect;
    }
}
