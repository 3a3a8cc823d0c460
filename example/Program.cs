/*
 * The example host: loads the mod folder, spawns wild trees and a grass, prints what a player sees
 * of each, then saves and reloads the map, and runs a debug action.
 */
using RimWorld;
using System;
using System.IO;
using Verse;

ModLoader.Load(args.Length > 0 ? args[0] : ".");
Map map = new() { size = 40 };
// Two trees with random growth, two grown beside them, one far from all, and a grass.
foreach (var (def, x) in new[] { ("TreeOak", 5), ("TreePine", 6), ("TreeOak", 7), ("TreePine", 8), ("TreeOak", 39), ("Grass", 9) })
{
    Plant plant = WildPlantSpawner.SpawnPlant(ModLoader.defs[def], map, new IntVec3 { x = x, z = x }, x < 7);
    Console.WriteLine($"{plant.LabelMouseover} | inspect: {plant.GetInspectString()} | yield: {plant.YieldNow()}");
}
string path = Path.GetTempFileName();
map.Save(path);
Console.WriteLine("Loaded:");
foreach (Plant plant in Map.Load(path).plants)
    Console.WriteLine(plant.def.label + (plant.comps.Count > 0 ? ": quality " + ((float)((dynamic)plant.comps[0]).quality).ToStringPercent() : ""));
ModLoader.RunDebugAction("Run simulation");
