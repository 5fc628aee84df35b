/*
 * Pushes colors from a static ColorSet onto a control tree. Apply(Control) does nothing until
 * Colors is set; otherwise it dispatches to the overload for the first matching control type and
 * then recurses into every child control. Each overload reads named entries from the ColorSet,
 * except the ToolStrip and ToolStripPanel overloads, which only swap in the system renderer.
 */
using System;

using System.Windows.Forms;

using SyviNia.Controls;
using SyviNia.Common.Display;
using View = SyviNia.Controls.View;

namespace SyviNia.Common
{
    [Obsolete("Use Library.EyeCandy")]
    public sealed class ColorApplicator
    {
        private static ColorSet colors;

        private ColorApplicator()
        { }

        /// <summary>
        /// The type checks run in order and only the first match is applied, so a control matching
        /// several types gets one overload. Children are visited whether or not the control itself
        /// matched.
        /// </summary>
        public static void Apply(Control target)
        {
            if (colors == null)
                return;

            if (target is HeaderBar)
                Apply((HeaderBar)target);
            else if (target is GelButton)
                Apply((GelButton)target);
            else if (target is WizalogPageManager)
                Apply((WizalogPageManager)target);
            else if (target is View)
                Apply((View)target);
            else if (target is ToolStrip)
                Apply((ToolStrip)target);
            else if (target is ToolStripPanel)
                Apply((ToolStripPanel)target);

            if (target != null)
            {
                foreach (Control control in target.Controls)
                    Apply(control);
            }
        }

        public static void Apply(HeaderBar target)
        {
            target.ColorText = colors["BarTextNormal"];
            target.ColorShadow = colors["BarTextShadow"];
            target.ColorTop = colors["BarTop"];
            target.ColorBottom = colors["BarBottom"];
        }

        public static void Apply(GelButton target)
        {
            target.ColorNormalTop = colors["BarTop"];
            target.ColorNormalBottom = colors["BarBottom"];

            target.ColorHoverTop = colors["BarHoverTop"];
            target.ColorHoverBottom = colors["BarHoverBottom"];

            target.ColorDownTop = colors["BarDownTop"];
            target.ColorDownBottom = colors["BarDownBottom"];

            target.ColorSelectedTop = colors["BarSelectedTop"];
            target.ColorSelectedBottom = colors["BarSelectedBottom"];

            target.ColorTextNormal = colors["BarTextNormal"];
            target.ColorTextHover = colors["BarTextHover"];
            target.ColorTextDown = colors["BarTextDown"];
            target.ColorTextSelected = colors["BarTextSelected"];
        }

        /// <summary>
        /// Each page of the manager is passed to Apply as well.
        /// </summary>
        public static void Apply(WizalogPageManager target)
        {
            foreach (WizalogPage page in target.Pages)
                Apply(page);
        }

        public static void Apply(View view)
        {
            view.LinkColor = colors["Hyperlink"];
        }

        public static void Apply(ToolStrip target)
        {
            target.Renderer = new ToolStripSystemRenderer();
        }

        public static void Apply(ToolStripPanel target)
        {
            target.Renderer = new ToolStripSystemRenderer();
        }

        /// <summary>
        /// Setting this to null turns Apply(Control) into a no-op. The typed overloads still read
        /// from it directly.
        /// </summary>
        public static ColorSet Colors
        {
            get { return colors; }
            set { colors = value; }
        }
    }
}
