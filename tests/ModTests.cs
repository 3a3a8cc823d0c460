/*
 * Runs the mod's jobs through the stand-in host, with the mod folder loaded as the example loads it.
 */
using HarmonyLib;
using RimWorld;
using System;
using System.IO;
using System.Xml.Linq;
using Verse;
using Xunit;

public class ModTests
{
    static ModTests() => ModLoader.Load(Path.Combine(AppContext.BaseDirectory, "../../../.."));

    static float Quality(Plant plant) => ((dynamic)plant.comps[0]).quality;

    [Fact]
    public void StartAppliesPatchesAndBuildsCurve()
    {
        foreach (var method in new[] { AccessTools.Method(typeof(Plant), "YieldNow"), AccessTools.PropertyGetter(typeof(Plant), "LabelMouseover"), AccessTools.Method(typeof(WildPlantSpawner), "SpawnPlant") })
            Assert.Single(Harmony.GetPatchInfo(method).Postfixes);
        Assert.Equal(0.875f, ((SimpleCurve)Type.GetType("Silviculture.Utils, Silviculture").GetField("treeYield").GetValue(null)).Evaluate(0.55f), 3);
    }

    [Fact]
    public void TreesGetQualityAndGrassNone()
    {
        Assert.InRange(Quality(new Plant(ModLoader.defs["TreeOak"])), 0.25f, 0.9999f);
        Assert.Empty(new Plant(ModLoader.defs["Grass"]).comps);
    }

    [Fact]
    public void SaveKeepsQualityAndOldSavesGetOne()
    {
        string path = Path.GetTempFileName();
        Map map = new Map { plants = { new Plant(ModLoader.defs["TreeOak"]), new Plant(ModLoader.defs["TreePine"]) } };
        map.Save(path);
        Assert.Equal(new[] { Quality(map.plants[0]), Quality(map.plants[1]) }, Map.Load(path).plants.ConvertAll(Quality));
        XElement save = XElement.Load(path);
        save.Descendants("quality").Remove();
        save.Save(path);
        Assert.InRange(Quality(Map.Load(path).plants[0]), 0f, 0.9999f);
    }
}
