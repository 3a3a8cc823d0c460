/*
 * Adds tree quality inside the hover label's final parentheses once a plant with the quality comp
 * is over 25% grown.
 */
using HarmonyLib;
using RimWorld;
using Verse;


namespace Silviculture
{
    [HarmonyPatch(typeof(Plant), "get_LabelMouseover")]
    class LabelMouseover_Patch
    {
        public static void Postfix(Plant __instance, ref string __result)
        {
            if (__instance.Growth > 0.25f)
            {
                CompTreeQuality comp = __instance.TryGetComp<CompTreeQuality>();
                if (comp != null)
                {
                    // The code cuts the last character and closes the label again with the
                    // appended ')', so '(40% growth)' becomes '(40% growth, 80% quality)'.
                    __result = __result.Remove(__result.Length - 1);
                    __result += ", " + comp.quality.ToStringPercent() + " quality)";
                }
            }
        }
    }
}
