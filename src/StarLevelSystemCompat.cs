/*
 * Patches Star Level System's colorization, when that plugin is loaded, with a prefix that skips
 * it for Forest Gammeltroll characters so they keep their colours.
 */
using HarmonyLib;
using UnityEngine;

namespace ForestGammeltroll
{
    internal static class StarLevelSystemCompat
    {
        public const string PluginGUID = "MidnightsFX.StarLevelSystem";

        private const string ColorizeMethod = "StarLevelSystem.modules.Colorization:ApplyColorizationWithoutLevelEffects";

        public static void Apply(Harmony harmony)
        {
            // Without the plugin, nothing is patched and no reflection lookup runs.
            if (!BepInEx.Bootstrap.Chainloader.PluginInfos.ContainsKey(PluginGUID))
                return;

            System.Reflection.MethodInfo colorize = AccessTools.Method(ColorizeMethod);
            if (colorize == null)
            {
                Jotunn.Logger.LogWarning($"Star Level System is installed but {ColorizeMethod} was not found; starred Forest Gammeltrolls may be recoloured");
                return;
            }

            harmony.Patch(colorize, prefix: new HarmonyMethod(typeof(StarLevelSystemCompat), nameof(SkipForestTroll)));
            Jotunn.Logger.LogInfo("Star Level System detected: starred Forest Gammeltrolls keep their normal colours");
        }

        /// <summary>
        /// A false return makes Harmony skip the original method. A null or destroyed cgo returns
        /// true, so colouring proceeds. The parameter name cgo must match the patched method's own
        /// parameter for Harmony to pass it in.
        /// </summary>
        private static bool SkipForestTroll(GameObject cgo)
        {
            return !cgo || !ForestTrollCreature.IsForestTroll(cgo.GetComponent<Character>());
        }
    }
}
