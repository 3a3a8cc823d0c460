/*
 * Re-rolls the quality of wild-spawned plants that have the quality comp. With random growth the
 * quality is uniformly random; otherwise it is usually nearby plants' mean quality plus a random
 * shift, and the creation value stays if no neighbours are found.
 */
using HarmonyLib;
using RimWorld;
using Verse;

namespace Silviculture
{
    [HarmonyPatch(typeof(WildPlantSpawner), "SpawnPlant")]
    class SpawnPlant_Patch
    {
        public const int INSPECTION_RADIUS = 30;

        public static void Postfix(ThingDef plant, Map map, IntVec3 cell, bool setRandomGrowth, ref Plant __result)
        {
            CompTreeQuality comp = __result.TryGetComp<CompTreeQuality>();
            if (comp != null)
            {
                if (setRandomGrowth)
                    comp.quality = Rand.Value;
                else
                {
                    float newQuality;
                    // 80% of spawns inherit from neighbours, and 20% take a uniform value in [0,
                    // 1).
                    if (Rand.Chance(.8f))
                        newQuality = GetTreeQuality(__result);
                    else
                        newQuality = Rand.Value;
                    // A negative result is GetTreeQuality's no-neighbour signal, and the quality
                    // set by PostPostMake is then kept.
                    if (newQuality >= 0)
                        comp.quality = newQuality;
                }
            }
        }

        private static float GetTreeQuality(Plant tree)
        {
            Map map = tree.Map;
            if (map == null)
                return -1;
            int count = 0;
            float sum = 0;
            // The scan covers cells within radius 30 but skips the centre cell, and each plant
            // with the comp adds to the average.
            foreach (IntVec3 cell in GenRadial.RadialCellsAround(tree.Position, INSPECTION_RADIUS, false))
            {
                if (!cell.InBounds(map))
                    continue;
                Plant plant = cell.GetPlant(map);
                if (plant == null)
                    continue;
                CompTreeQuality comp = plant.TryGetComp<CompTreeQuality>();
                if (comp == null)
                    continue;
                count++;
                sum += comp.quality;
            }
            if (count == 0)
                return -1;
            // The shift lies in [-0.25, 0.05), so a mean of 0.6 lands in [0.35, 0.65) before
            // clamping to [0, 1].
            return UnityEngine.Mathf.Clamp01((sum / count) + (Rand.Value * 0.3f - 0.25f));
        }
    }
}
