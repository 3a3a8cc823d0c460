/*
 * A plain stand-in for the host game, not the game itself: only the members that the mod calls,
 * each doing its real work.
 */
using RimWorld;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using Verse;

namespace Verse
{
    public class StaticConstructorOnStartupAttribute : Attribute { }

    public class CompProperties
    {
        public Type compClass;
    }

    public class ThingComp
    {
        public ThingWithComps parent;
        public CompProperties props;

        public virtual void PostPostMake() { }
        public virtual void PostExposeData() { }
        public virtual string CompInspectStringExtra() => null;
    }

    public class ThingDef
    {
        public string label;
        public float harvestYield;
        public List<CompProperties> comps = new List<CompProperties>();
    }

    public class Thing
    {
        public ThingDef def;
        public Map Map;
        public IntVec3 Position;
    }

    public class ThingWithComps : Thing
    {
        public List<ThingComp> comps = new List<ThingComp>();

        public T TryGetComp<T>() where T : ThingComp => comps.OfType<T>().FirstOrDefault();
    }

    public struct IntVec3
    {
        public int x, z;

        public bool InBounds(Map map) => x >= 0 && z >= 0 && x < map.size && z < map.size;

        public Plant GetPlant(Map map)
        {
            IntVec3 cell = this;
            return map.plants.Find(p => p.Position.Equals(cell));
        }
    }

    // A square map and the plants on it.
    public class Map
    {
        public int size;
        public List<Plant> plants = new List<Plant>();
    }

    public static class Scribe_Values
    {
        // The element being written, or read when loading.
        public static XElement node;
        public static bool loading;

        public static void Look<T>(ref T value, string label, T defaultValue)
        {
            if (!loading)
                node.Add(new XElement(label, Convert.ToString(value, CultureInfo.InvariantCulture)));
            else
                value = node.Element(label) is XElement saved ? (T)Convert.ChangeType(saved.Value, typeof(T), CultureInfo.InvariantCulture) : defaultValue;
        }
    }

    public static class Rand
    {
        static Random random = new Random();

        // A 24-bit fraction stays below 1, which a double rounded to float can reach.
        public static float Value => random.Next(1 << 24) / (float)(1 << 24);
        public static bool Chance(float chance) => Value < chance;
    }

    public static class Log
    {
        public static void Message(string text) => Console.WriteLine(text);
    }

    public struct CurvePoint
    {
        public float x, y;

        public CurvePoint(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    // Linear between points, clamped at the ends.
    public class SimpleCurve
    {
        List<CurvePoint> points = new List<CurvePoint>();

        public void Add(CurvePoint point) => points = points.Append(point).OrderBy(p => p.x).ToList();

        public float Evaluate(float x)
        {
            int i = points.FindIndex(p => p.x >= x);
            if (i <= 0)
                return points[i < 0 ? points.Count - 1 : 0].y;
            CurvePoint a = points[i - 1], b = points[i];
            return a.y + (b.y - a.y) * (x - a.x) / (b.x - a.x);
        }
    }

    public static class GenRadial
    {
        public static IEnumerable<IntVec3> RadialCellsAround(IntVec3 center, float radius, bool useCenter)
        {
            for (int dx = -(int)radius; dx <= radius; dx++)
                for (int dz = -(int)radius; dz <= radius; dz++)
                    if (dx * dx + dz * dz <= radius * radius && (useCenter || dx != 0 || dz != 0))
                        yield return new IntVec3 { x = center.x + dx, z = center.z + dz };
        }
    }

    public static class GenText
    {
        public static string ToStringPercent(this float f) => (f * 100).ToString("F0", CultureInfo.InvariantCulture) + "%";
    }
}

namespace RimWorld
{
    public class Plant : ThingWithComps
    {
        public float Growth;

        // Made from a def, with its def's comps.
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

        // Not inlined, so that the patches always run.
        public string LabelMouseover
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return def.label + " (" + Growth.ToStringPercent() + " growth)"; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int YieldNow() => (int)Math.Round(def.harvestYield * Growth);
    }

    public static class WildPlantSpawner
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Plant SpawnPlant(ThingDef plant, Map map, IntVec3 cell, bool setRandomGrowth)
        {
            Plant made = new Plant(plant) { Map = map, Position = cell, Growth = setRandomGrowth ? Rand.Value : 1 };
            map.plants.Add(made);
            return made;
        }
    }
}

namespace UnityEngine
{
    public static class Mathf
    {
        public static float Clamp01(float value) => Math.Min(Math.Max(value, 0), 1);
    }
}
