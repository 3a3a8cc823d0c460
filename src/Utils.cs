/*
 * At startup this builds the quality-to-yield multiplier curve and applies all Harmony patches in
 * the assembly. RunSimulation estimates average wood output against a plain 20-wood harvest.
 */
using HarmonyLib;
using RimWorld;
using Verse;

namespace Silviculture
{
    [StaticConstructorOnStartup]
    public static class Utils
    {
        public static readonly SimpleCurve treeYield;

        static Utils()
        {
            // The curve interpolates linearly between points: quality 0.55 sits halfway from 0.45
            // to 0.65, giving ×0.875, and quality 0.65 gives unchanged yield.
            treeYield = new SimpleCurve();
            treeYield.Add(new CurvePoint(0, .5f));
            treeYield.Add(new CurvePoint(.45f, .75f));
            treeYield.Add(new CurvePoint(.65f, 1f));
            treeYield.Add(new CurvePoint(.88f, 1.5f));
            treeYield.Add(new CurvePoint(1, 2f));

            new Harmony("Jalvaro.Silviculture").PatchAll();
        }

        [DebugAction("Silviculture", "Run simulation")]
        static void RunSimulation()
        {
            Log.Message("Running a simulation to see how much wood you might get in comparison to vanilla gameplay...");
            float woodCounter = 0;
            for (int i = 0; i < 100000; i++)
            {
                float quality = Rand.Value;
                // Each trial draws a uniform quality and rounds the curve multiplier times a
                // 20-wood base, as YieldNow rounds.
                woodCounter += (int)System.Math.Round(treeYield.Evaluate(quality) * 20);
            }
            Log.Message($"Received {woodCounter * 100 / (100000 * 20)}% of the amount of vanilla wood.");
        }
    }
}
