using HarmonyLib;

namespace ForestGammeltroll
{
    /// <summary>
    /// Damage amplification for Forest Gammeltroll: during attack or AoE calculation and
    /// projectile setup, scale damage by ForestGammeltroll.DamageMultiplier whenever the
    /// attacker is a ForestTrollCreature.
    /// </summary>
    internal static class DamagePatches
    {
        // --- melee attacks ---
        [HarmonyPatch(typeof(Attack), nameof(Attack.ModifyDamage))]
        private static class Attack_ModifyDamage
        {
            /// <summary>
            /// Harmony fills ___m_character from Attack's private m_character field, so this
            /// parameter name must match that field exactly.
            /// </summary>
            private static void Postfix(HitData hitData, Humanoid ___m_character)
            {
                if (ForestTrollCreature.IsForestTroll(___m_character))
                {
                    // As a postfix, this scales the damage after the original method has applied
                    // its own modifiers.
                    hitData.m_damage.Modify(ForestGammeltroll.DamageMultiplier.Value);
                }
            }
        }

        // --- AoE: only when no Attack component merged its damage into the Aoe ---
        [HarmonyPatch(typeof(Aoe), nameof(Aoe.Setup))]
        private static class Aoe_Setup
        {
            private static void Postfix(Aoe __instance, Character owner, HitData hitData)
            {
                // Skipping this case keeps the multiplier from being applied twice to the same
                // hit.
                if (hitData != null && __instance.m_useAttackSettings)
                    return; // merged from the Attack component - already scaled there

                if (ForestTrollCreature.IsForestTroll(owner))
                {
                    __instance.m_damage.Modify(ForestGammeltroll.DamageMultiplier.Value);
                }
            }
        }

        // --- projectiles without an Attack component ---
        [HarmonyPatch(typeof(Projectile), nameof(Projectile.Setup))]
        private static class Projectile_Setup
        {
            private static void Postfix(Projectile __instance, Character owner, HitData hitData)
            {
                if (hitData == null && ForestTrollCreature.IsForestTroll(owner))
                {
                    __instance.m_damage.Modify(ForestGammeltroll.DamageMultiplier.Value);
                }
            }
        }
    }
}
