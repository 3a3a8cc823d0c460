/*
 * Gives each tree a stored quality that starts random, is saved with the game, and shows in the
 * inspect panel after 25% growth.
 */
using RimWorld;
using System.Text;
using Verse;

namespace Silviculture
{
    public class CompProperties_TreeQuality : CompProperties
    {
        public CompProperties_TreeQuality()
        {
            // Defs that list these properties attach CompTreeQuality.
            this.compClass = typeof(CompTreeQuality);
        }
    }

    public class CompTreeQuality : ThingComp
    {
        public float quality;

        public new CompProperties_TreeQuality Props => (CompProperties_TreeQuality)props;

        public override void PostPostMake()
        {
            base.PostPostMake();
            // Starting quality lies in [0.25, 1.0), and wild spawns may overwrite it.
            quality = Rand.Value * 0.75f + 0.25f;
        }

        public override void PostExposeData()
        {
            base.PostExposeData();
            // Saves without this key load a fresh random value in [0, 1).
            Scribe_Values.Look(ref quality, "quality", Rand.Value);
        }

        public override string CompInspectStringExtra()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(base.CompInspectStringExtra());
            if (parent is Plant plant)
            {
                // The quality stays hidden until growth passes 25%, the same threshold as the
                // hover label.
                if (plant.Growth > 0.25f)
                {
                    builder.Append("Quality: " + quality.ToStringPercent());
                }
            }
            return builder.ToString();
        }
    }
}
