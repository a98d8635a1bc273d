using Jotunn.Entities;

namespace ForestGammeltroll
{
    /// <summary>
    /// fgt_dump: writes the prefab dump (PrefabDumper.DumpTrolls) to the BepInEx folder.
    /// </summary>
    internal class DumpCommand : ConsoleCommand
    {
        public override string Name => "fgt_dump";
        public override string Help => $"Write {PrefabDumper.DumpFileName} with the Forest Gammeltroll and Troll prefabs to the BepInEx folder";

        public override void Run(string[] args, Terminal context)
        {
            PrefabDumper.DumpTrolls();
        }
    }
}
