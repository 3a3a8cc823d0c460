/*
 * The example host: loads the mod folder, spawns wild trees and a grass, prints what a player sees
 * of each, then saves and reloads the map.
 */
using RimWorld;
using System;
using System.IO;
using Verse;

ModLoader.Load(args.Length > 0 ? args[0] : ".");
Map map = new Map { size = 40 };
// Two trees with random growth, two grown next to them, one far from all, and a grass.
foreach (var (def, x, random) in new[] { ("TreeOak", 5, true), ("TreePine", 6, true), ("TreeOak", 7, false), ("TreePine", 8, false), ("TreeOak", 39, false), ("Grass", 9, true) })
{
    Plant plant = WildPlantSpawner.SpawnPlant(ModLoader.defs[def], map, new IntVec3 { x = x, z = x }, random);
    Console.WriteLine($"{plant.LabelMouseover} | inspect: {plant.GetInspectString()} | yield: {plant.YieldNow()}");
}
string path = Path.Combine(Path.GetTempPath(), "silviculture-save.xml");
map.Save(path);
Console.WriteLine("Loaded from " + path + ":");
foreach (Plant plant in Map.Load(path).plants)
    Console.WriteLine(plant.def.label + (plant.comps.Count > 0 ? ": quality " + ((float)((dynamic)plant.comps[0]).quality).ToStringPercent() : ""));
