// The host's part: loads the plug-in as BepInEx does, starts the game, then runs each line of standard input in the game console.
using BepInEx;
using BepInEx.Bootstrap;

Paths.BepInExRootPath = Directory.CreateDirectory("BepInEx").FullName;
Chainloader.PluginInfos["MidnightsFX.StarLevelSystem"] = new PluginInfo();
Chainloader.Load(typeof(ForestGammeltroll.ForestGammeltroll));
Game.Start();

Terminal terminal = new Terminal();
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    terminal.TryRunCommand(line);
}
