/*
 * The stand-in host's plants and wild spawner, which the mod patches.
 */
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using Verse;

namespace RimWorld;

/// <summary>
/// Growth alone scales the yield here, while RimWorld's YieldNow gives 0 until the plant can be
/// harvested.
/// </summary>
public class Plant : ThingWithComps
{
    public float Growth;

    public Plant(ThingDef def)
    {
        this.def = def;
        foreach (CompProperties props in def.comps)
        {
            ThingComp comp = (ThingComp)Activator.CreateInstance(props.compClass);
            comp.parent = this;
            comp.props = props;
            comps.Add(comp);
            comp.PostPostMake();
        }
    }

    // Not inlined, so the patches run.
    public string LabelMouseover
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return def.label + " (" + Growth.ToStringPercent() + " growth)"; }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public int YieldNow() => (int)Math.Round(def.harvestYield * Growth);

    public XElement Expose(XElement node)
    {
        Scribe_Values.node = node;
        Scribe_Values.Look(ref Position.x, "x", 0);
        Scribe_Values.Look(ref Position.z, "z", 0);
        Scribe_Values.Look(ref Growth, "growth", 0);
        comps.ForEach(c => c.PostExposeData());
        return node;
    }
}

public static class WildPlantSpawner
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static Plant SpawnPlant(ThingDef plant, Map map, IntVec3 cell, bool setRandomGrowth)
    {
        Plant made = new(plant) { Map = map, Position = cell, Growth = setRandomGrowth ? Rand.Value : 1 };
        map.plants.Add(made);
        return made;
    }
}
