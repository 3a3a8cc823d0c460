/*
 * A plain stand-in for the host game: only the members the mod calls, doing their real work.
 */
using RimWorld;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Verse;

public static class ModLoader
{
    public static Dictionary<string, ThingDef> defs = new();
    static Assembly[] mod;

    // Starts a mod folder as the game does.
    public static void Load(string modFolder)
    {
        mod = Directory.GetFiles(Path.Combine(modFolder, "Assemblies"), "*.dll").Select(Assembly.LoadFrom).ToArray();
        XDocument doc = XDocument.Load(typeof(ModLoader).Assembly.GetManifestResourceStream("Defs.xml"));
        foreach (string file in Directory.GetFiles(Path.Combine(modFolder, "Patches"), "*.xml"))
            foreach (XElement op in XElement.Load(file).Elements().Where(o => (string)o.Attribute("Class") == "PatchOperationAdd"))
                foreach (XElement target in doc.XPathSelectElements((string)op.Element("xpath")).ToList())
                    target.Add(op.Element("value").Elements());
        foreach (XElement node in doc.Root.Elements())
            defs[(string)node.Element("defName")] = new ThingDef
            {
                defName = (string)node.Element("defName"),
                label = (string)node.Element("label"),
                harvestYield = (float)node.Element("harvestYield"),
                comps = node.Elements("comps").Elements().Select(li => (CompProperties)mod.Select(a => a.CreateInstance((string)li.Attribute("Class"))).First(c => c != null)).ToList()
            };
        foreach (Type type in mod.SelectMany(a => a.GetTypes()).Where(t => t.IsDefined(typeof(StaticConstructorOnStartupAttribute))))
            RuntimeHelpers.RunClassConstructor(type.TypeHandle);
    }

    // Runs a loaded mod's debug action by label, private ones included.
    public static void RunDebugAction(string label) => mod.SelectMany(a => a.GetTypes()).SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .First(m => m.GetCustomAttribute<DebugActionAttribute>()?.label == label).Invoke(null, null);
}

public class DebugActionAttribute(string category, string label) : Attribute
{
    public string category = category, label = label;
}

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
    public string defName, label;
    public float harvestYield;
    public List<CompProperties> comps = new();
}

public class ThingWithComps
{
    public ThingDef def;
    public Map Map;
    public IntVec3 Position;
    public List<ThingComp> comps = new();

    public T TryGetComp<T>() where T : ThingComp => comps.OfType<T>().FirstOrDefault();

    /// <summary>
    /// Comps returning null still take a slot and a separator here, where the game leaves empty
    /// comp strings out of the inspect text.
    /// </summary>
    public string GetInspectString() => string.Join("\n", comps.Select(c => c.CompInspectStringExtra()));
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

public class Map
{
    public int size;
    public List<Plant> plants = new();

    public void Save(string path)
    {
        Scribe_Values.loading = false;
        new XElement("map", new XAttribute("size", size), plants.Select(p => p.Expose(new XElement(p.def.defName)))).Save(path);
    }

    public static Map Load(string path)
    {
        XElement save = XElement.Load(path);
        Map map = new() { size = (int)save.Attribute("size") };
        Scribe_Values.loading = true;
        foreach (XElement node in save.Elements())
        {
            Plant plant = new(ModLoader.defs[node.Name.LocalName]) { Map = map };
            plant.Expose(node);
            map.plants.Add(plant);
        }
        return map;
    }
}

public static class Scribe_Values
{
    public static XElement node;
    public static bool loading;

    /// <summary>
    /// Every value is written while saving here, even one equal to defaultValue, which the game's
    /// Scribe_Values.Look leaves out of the file unless forced.
    /// </summary>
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
    static Random random = new();

    // Below 1, which a double rounded to float can reach.
    public static float Value => random.Next(1 << 24) / (float)(1 << 24);
    public static bool Chance(float chance) => Value < chance;
}

public static class Log
{
    /// <summary>
    /// Writes to the console here, where the game sends messages to its own log, so the simulation
    /// test can capture the output with Console.SetOut.
    /// </summary>
    public static void Message(string text) => Console.WriteLine(text);
}

public struct CurvePoint(float x, float y)
{
    public float x = x, y = y;
}

// Linear between points, clamped at the ends.
public class SimpleCurve
{
    List<CurvePoint> points = new();

    public void Add(CurvePoint point) => points.Add(point);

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
    /// <summary>
    /// Cells come in row order, dx then dz, while the game's GenRadial yields them nearest first
    /// from a precomputed pattern.
    /// </summary>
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
