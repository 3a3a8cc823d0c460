/*
 * The mod's jobs, through the mod folder loaded as the game loads it.
 */
using RimWorld;
using System;
using System.IO;
using System.Linq;
using Verse;
using Xunit;

public class ModTests
{
    /// <summary>
    /// The static constructor loads the mod folder four levels above the test output once, before
    /// any test reads ModLoader.defs or spawns a plant.
    /// </summary>
    static ModTests() => ModLoader.Load(Path.Combine(AppContext.BaseDirectory, "../../../.."));

    /// <summary>
    /// The comp type lives in a mod assembly loaded at run time, so its quality is reached through
    /// dynamic; this assumes quality is the first comp.
    /// </summary>
    static float Quality(Plant plant) => ((dynamic)plant.comps[0]).quality;

    static Plant Tree(float quality, int x = 0)
    {
        // Growth 1 makes the tree full grown, and the quality set next overwrites whatever the
        // comp chose in PostPostMake.
        Plant tree = new(ModLoader.defs["TreeOak"]) { Position = new IntVec3 { x = x }, Growth = 1 };
        ((dynamic)tree.comps[0]).quality = quality;
        return tree;
    }

    // A hundred spawns on one cell, which the neighbour scan skips.
    static float[] Spawned(Map map, bool randomGrowth) => Enumerable.Range(0, 100).Select(_ => Quality(WildPlantSpawner.SpawnPlant(ModLoader.defs["TreePine"], map, new IntVec3 { x = 9, z = 9 }, randomGrowth))).ToArray();

    [Fact]
    public void SaveKeepsQualityAndOldSavesGetOne()
    {
        string path = Path.GetTempFileName();
        Map map = new() { plants = { Tree(0.3f), Tree(0.7f) } };
        map.Save(path);
        Assert.Equal(map.plants.ConvertAll(Quality), Map.Load(path).plants.ConvertAll(Quality));
        // Renaming every quality element makes the file look like a save written without the mod;
        // loading it must still give the tree a quality in [0, 1).
        File.WriteAllText(path, File.ReadAllText(path).Replace("quality", "old"));
        Assert.True(Quality(Map.Load(path).plants[0]) is >= 0 and < 1);
    }

    [Fact]
    public void HoverAndInspectShowQualityPastQuarterGrowth()
    {
        Plant tree = Tree(0.8f);
        tree.Growth = 0.25f;
        // At exactly 25% growth the quality stays hidden from both the hover label and the inspect
        // text.
        Assert.Equal(("oak tree (25% growth)", ""), (tree.LabelMouseover, tree.GetInspectString()));
        tree.Growth = 0.4f;
        Assert.Equal(("oak tree (40% growth, 80% quality)", "Quality: 80%"), (tree.LabelMouseover, tree.GetInspectString()));
    }

    [Fact]
    public void WildSpawnRerollsQuality()
    {
        Map map = new() { size = 40, plants = { Tree(0), Tree(0.2f, 1) } };
        // Three runs of 100 spawns: random growth on an empty map, full growth near the two trees,
        // and full growth on an empty map.
        float[] random = Spawned(new() { size = 40 }, true), inherited = Spawned(map, false), kept = Spawned(new() { size = 40 }, false);
        Assert.All(random.Concat(inherited).Concat(kept), q => Assert.True(q is >= 0 and < 1));
        // Only re-rolls go below 0.25; mean 0.1 plus the shift clamps into [0, 0.15).
        Assert.Contains(random, q => q < 0.25f);
        Assert.InRange(inherited.Count(q => q < 0.15f), 50, 100);
        // Full-grown spawns without neighbours should mostly keep a quality of at least 0.25, with
        // up to 15 of 100 allowed below it.
        Assert.InRange(kept.Count(q => q >= 0.25f), 85, 100);
        // Grass defines no comps, so whatever the spawner does must leave it with none.
        Assert.Empty(WildPlantSpawner.SpawnPlant(ModLoader.defs["Grass"], map, default, true).comps);
    }

    [Fact]
    public void YieldScalesByQuality()
    {
        Assert.Equal(30, Tree(0.88f).YieldNow());
        // A def without comps keeps the plain yield: 20 × growth 1 rounds to 20.
        Assert.Equal(20, new Plant(new ThingDef { harvestYield = 20 }) { Growth = 1 }.YieldNow());
    }

    [Fact]
    public void SimulationLogsShareNearNinetyFive()
    {
        StringWriter log = new();
        Console.SetOut(log);
        ModLoader.RunDebugAction("Run simulation");
        // The share is the number between the first "Received " and the following '%' in the
        // captured console output.
        Assert.InRange(float.Parse(log.ToString().Split("Received ")[1].Split('%')[0]), 92f, 98f);
    }
}
