/*
 * Scales the harvest yield of plants that carry the quality comp by the yield curve, rounded to a
 * whole number.
 */
using HarmonyLib;
using RimWorld;
using Verse;

namespace Silviculture
{
    [HarmonyPatch(typeof(Plant), "YieldNow")]
    class YieldNow_Patch
    {
        public static void Postfix(Plant __instance, ref int __result)
        {
            CompTreeQuality comp = __instance.TryGetComp<CompTreeQuality>();
            if (comp != null)
            {
                // For example, a base of 20 at quality 0.88 gives 20 × 1.5 = 30.
                __result = (int)System.Math.Round(__result * Utils.treeYield.Evaluate(comp.quality));
            }
        }
    }
}
