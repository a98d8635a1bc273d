/*
 * Loads the mod under BepInEx. Awake binds three General settings, applies every Harmony patch
 * class in this assembly, then hands the same Harmony instance to StarLevelSystemCompat.Apply. It
 * registers the two console commands with Jotunn and subscribes ForestTrollCreature.Create to
 * Jotunn's vanilla-prefabs event. The Troll clone is built only when that event is raised, which
 * must happen after this Awake for Create to run, so ForestTrollCreature.Prefab stays null until
 * then.
 */
using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;
using Jotunn.Managers;

namespace ForestGammeltroll
{
    /// <summary>
    /// The plug-in: binds the settings, applies the Harmony patches, adds the console commands
    /// and has the Forest Gammeltroll made once Jotunn reports the vanilla prefabs.
    /// </summary>
    [BepInPlugin(PluginGUID, PluginName, PluginVersion)]
    [BepInDependency("com.jotunn.jotunn")]
    [BepInDependency(StarLevelSystemCompat.PluginGUID, BepInDependency.DependencyFlags.SoftDependency)]
    public class ForestGammeltroll : BaseUnityPlugin
    {
        public const string PluginGUID = "com.forestgammeltroll";
        public const string PluginName = "Forest Gammeltroll";
        public const string PluginVersion = "1.0.0";

        public static ConfigEntry<float> SpawnChance;
        public static ConfigEntry<float> DamageMultiplier;
        public static ConfigEntry<bool> AllowStars;

        private void Awake()
        {
            // SpawnChance is a percentage, not a fraction, so the default 25 stands for one Black
            // Forest Troll spawn in four.
            SpawnChance = Config.Bind("General", "SpawnChance", 25f, "Percent of Black Forest Troll spawns that become a Forest Gammeltroll");
            DamageMultiplier = Config.Bind("General", "DamageMultiplier", 1.5f, "Damage of a Forest Gammeltroll relative to a Troll");
            AllowStars = Config.Bind("General", "AllowStars", true, "Whether a Forest Gammeltroll may spawn with stars");

            Harmony harmony = new Harmony(PluginGUID);
            harmony.PatchAll(typeof(ForestGammeltroll).Assembly);
            StarLevelSystemCompat.Apply(harmony);

            CommandManager.Instance.AddConsoleCommand(new TestSpawnCommand());
            CommandManager.Instance.AddConsoleCommand(new DumpCommand());
            PrefabManager.OnVanillaPrefabsAvailable += ForestTrollCreature.Create;

            Jotunn.Logger.LogInfo($"{PluginName} {PluginVersion} loaded");
        }
    }
}
