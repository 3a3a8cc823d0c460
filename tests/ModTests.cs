/*
 * Runs the mod's jobs through the stand-in host, with the mod folder loaded as the example loads it.
 */
using RimWorld;
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Verse;
using Xunit;

public class ModTests
{
    static ModTests() => ModLoader.Load(Path.Combine(AppContext.BaseDirectory, "../../../.."));

    static float Quality(Plant plant) => ((dynamic)plant.comps[0]).quality;

    static Plant Tree(float quality, int x = 0)
    {
        Plant tree = new(ModLoader.defs["TreeOak"]) { Position = new IntVec3 { x = x }, Growth = 1 };
        ((dynamic)tree.comps[0]).quality = quality;
        return tree;
    }

    // A hundred spawns, each on a new map beside trees of these qualities.
    static float[] Spawned(bool randomGrowth, params float[] neighbours) => Enumerable.Range(0, 100).Select(_ =>
    {
        Map map = new() { size = 40 };
        map.plants.AddRange(neighbours.Select((q, x) => Tree(q, x)));
        return Quality(WildPlantSpawner.SpawnPlant(ModLoader.defs["TreePine"], map, new IntVec3 { x = 9, z = 9 }, randomGrowth));
    }).ToArray();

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

    [Fact]
    public void HoverAndInspectShowQualityPastQuarterGrowth()
    {
        Plant tree = Tree(0.8f);
        tree.Growth = 0.25f;
        Assert.Equal(("oak tree (25% growth)", ""), (tree.LabelMouseover, tree.GetInspectString()));
        tree.Growth = 0.4f;
        Assert.Equal(("oak tree (40% growth, 80% quality)", "Quality: 80%"), (tree.LabelMouseover, tree.GetInspectString()));
    }

    [Fact]
    public void WildSpawnRerollsQuality()
    {
        float[] random = Spawned(true), inherited = Spawned(false, 0, 0.2f), kept = Spawned(false);
        Assert.All(random.Concat(inherited).Concat(kept), q => Assert.InRange(q, 0f, 0.9999f));
        // Only the re-roll goes below 0.25; mean 0.1 plus the shift is clamped into [0, 0.15).
        Assert.Contains(random, q => q < 0.25f);
        Assert.InRange(inherited.Count(q => q < 0.15f), 50, 100);
        Assert.InRange(kept.Count(q => q >= 0.25f), 85, 100);
    }

    [Fact]
    public void YieldScalesByQuality()
    {
        Assert.Equal(30, Tree(0.88f).YieldNow());
        Assert.Equal(20, new Plant(new ThingDef { harvestYield = 20 }) { Growth = 1 }.YieldNow());
    }
}
