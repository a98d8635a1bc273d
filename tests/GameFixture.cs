using BepInEx;
using BepInEx.Bootstrap;
using ForestGammeltroll;
using Xunit;

/// <summary>Loads the plug-in once as the host does, with Star Level System installed, and starts the game.</summary>
public class GameFixture
{
    public GameFixture()
    {
        // Gives each run its own empty root, so the dump file a test reads back was written by
        // that run.
        Paths.BepInExRootPath = Directory.CreateTempSubdirectory().FullName;
        // The plug-in GUID is registered before Load, so the Star Level System compat patch is
        // applied.
        Chainloader.PluginInfos[StarLevelSystemCompat.PluginGUID] = new PluginInfo();
        Chainloader.Load(typeof(ForestGammeltroll.ForestGammeltroll));
        Game.Start();
    }
}

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}
