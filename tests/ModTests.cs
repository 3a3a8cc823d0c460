/*
 * Runs the mod's jobs through the stand-in host, with the mod loaded from Assemblies/ as the game
 * loads it.
 */
using HarmonyLib;
using RimWorld;
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Verse;
using Xunit;

public class ModTests
{
    static readonly Assembly mod = Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, "../../../../Assemblies/Silviculture.dll"));

    [Fact]
    public void StartAppliesPatchesAndBuildsCurve()
    {
        Type utils = mod.GetType("Silviculture.Utils");
        RuntimeHelpers.RunClassConstructor(utils.TypeHandle);
        foreach (MethodBase method in new MethodBase[] { AccessTools.Method(typeof(Plant), "YieldNow"), AccessTools.PropertyGetter(typeof(Plant), "LabelMouseover"), AccessTools.Method(typeof(WildPlantSpawner), "SpawnPlant") })
            Assert.Single(Harmony.GetPatchInfo(method).Postfixes);
        Assert.Equal(0.875f, ((SimpleCurve)utils.GetField("treeYield").GetValue(null)).Evaluate(0.55f), 3);
    }
}
