// Stand-in for the Star Level System plug-in (MidnightsFX.StarLevelSystem): its creature colorization.
using UnityEngine;

namespace StarLevelSystem.modules
{
    public static class Colorization
    {
        // Tints every renderer of the creature on its own copies of the materials.
        public static void ApplyColorizationWithoutLevelEffects(GameObject cgo)
        {
            foreach (Renderer renderer in cgo.GetComponentsInChildren<Renderer>())
            {
                foreach (Material material in renderer.materials)
                    material.SetColor("_Color", new Color(0.6f, 0.8f, 1f));
            }
        }
    }
}
