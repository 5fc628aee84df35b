/*
 * Draws one template as an owner-drawn card. The background depends on the usable, selected and
 * hover flags, and the border is dimmed when the report module does not use the template's schema.
 * The card shows an optional schema icon, a title and a trimmed description, with Run and Edit
 * buttons in the top-right corner. Each paint recomputes the layout from the current size and
 * stores the button bounds and whether the description overflows.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Resources;

using SyviNia.Analyzer.Display;
using SyviNia.Library;
using SyviNia.Loader;
using SyviNia.Common;


namespace SyviNia.Analyzer.Classes.Modules
{
    public class TemplateControl : UserControl
    {
        private Template    template;

        /// <summary>
        /// Only changes colours; setting it does not call Invalidate, so it shows at the next
        /// repaint.
        /// </summary>
        private bool        usable;
        private bool        selected;
        private bool        hover;
        private bool        needHint;

        private static ImageResourceManager images = new ImageResourceManager("SyviNia.Analyzer.Display.ReportInterface", typeof(ReportInterface).Assembly);

        /// <summary>
        /// Button bounds from the most recent paint; Rectangle.Empty until the first paint.
        /// </summary>
        private Rectangle lastRunRect = Rectangle.Empty;
        private Rectangle lastEditRect = Rectangle.Empty;

        public TemplateControl(Template template)
        {
            // UserPaint with AllPaintingInWmPaint and double buffering keeps all drawing in
            // OnPaint without a separate erase pass. ResizeRedraw is needed because the layout
            // depends on Width.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint, true);
            DoubleBuffered = true;
            Dock = DockStyle.Top;
            this.template = template;
            // 88 pixels of height leave an 80-pixel card plus an 8-pixel gap below it when cards
            // are docked at the top.
            Height = 88;
        }

        public Template Template
        {
            get
            {
                return template;
            }
            set
            {
                template = value;
            }
        }

        public bool Usable
        {
            get
            {
                return usable;
            }
            set
            {
                usable = value;
            }
        }

        public bool Selected
        {
            get
            {
                return selected;
            }
            set
            {
                selected = value;
                Invalidate();
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter (e);
            // Hover shading covers the whole card and both buttons, so any enter or leave triggers
            // a repaint.
            hover = true;
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave (e);
            hover = false;
            Invalidate();
        }

        private Font TitleFont
        {
            get
            {
                // A new Font is created on every read of this property.
                return new Font(Font.FontFamily, 8, FontStyle.Bold);
            }
        }

        private Font DescriptionFont
        {
            get
            {
                return new Font(Font.FontFamily, 8, FontStyle.Regular);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint (e);

            Rectangle	templateRect = new Rectangle(0, 0, Width, Height - 8);
            // Example with Width 300: templateRect is (0,0,300,80), the Run button spans x 248–290
            // and the Edit button spans x 226–248, directly to its left.
            Rectangle	runRect = new Rectangle(templateRect.Left + templateRect.Width - 52, templateRect.Top, 42, 22);
            Rectangle   editRect = new Rectangle(templateRect.Left + templateRect.Width - 74, templateRect.Top, 22, 22);
            // Inset by one pixel at the top-left so fills sit inside the border.
            Rectangle   rect = new Rectangle(templateRect.Left + 1, templateRect.Top + 1, templateRect.Width - 1, templateRect.Height - 1);
            lastRunRect = runRect;
            lastEditRect = editRect;

            // The full edge colour is used when the report module uses the schema; otherwise the
            // colour is adjusted with a last factor of 0.25.
            Pen			pen = Analyzer.reportModule.SchemaUsed(template.Schema) ? new Pen(EyeCandy.Colors.Edge) : new Pen(EyeCandy.Adjust(EyeCandy.Colors.Edge, 0, 1.0, 1.0 - 0.75));

            // Unusable cards use the offsets 0.15, 0.1, 0.15 and 0.2, while usable ones use −0.05,
            // the default, 0.05 and 0.1. Selected cards get a specular grey fill and others a
            // diffuse frame fill.
            if (!usable)
            {
                if (selected)
                {
                    if (hover)
                        EyeCandy.DrawSpecular(e.Graphics, rect, EyeCandy.GetColors(EyeCandy.Style.Grey, 0, 1.0, 0.15));
                    else
                        EyeCandy.DrawSpecular(e.Graphics, rect, EyeCandy.GetColors(EyeCandy.Style.Grey, 0, 1.0, 0.1));
                }
                else if (hover)
                    EyeCandy.DrawDiffuse(e.Graphics, rect, EyeCandy.GetColors(EyeCandy.Style.Frame, 0, 1.0, 0.15));
                else
                    EyeCandy.DrawDiffuse(e.Graphics, templateRect, EyeCandy.GetColors(EyeCandy.Style.Frame, 0, 1.0, 0.2));
            }
            else if (selected)
            {
                if (hover)
                    EyeCandy.DrawSpecular(e.Graphics, rect, EyeCandy.GetColors(EyeCandy.Style.Grey, 0, 1.0, -0.05));
                else
                    EyeCandy.DrawSpecular(e.Graphics, rect, EyeCandy.GetColors(EyeCandy.Style.Grey));
            }
            else if (hover)
                EyeCandy.DrawDiffuse(e.Graphics, rect, EyeCandy.GetColors(EyeCandy.Style.Frame, 0, 1.0, 0.05));
            else
                EyeCandy.DrawDiffuse(e.Graphics, templateRect, EyeCandy.GetColors(EyeCandy.Style.Frame, 0, 1.0, 0.1));

            // Selected cards get a 5-pixel accent strip along their right edge.
            if (selected)
            {
                Rectangle   accentRect = new Rectangle(rect.Right - 5, rect.Top, 5, rect.Height);
                EyeCandy.DrawSpecular(e.Graphics, accentRect, EyeCandy.Style.Pale);
            }

            // The border is drawn after the fills so they do not cover it.
            e.Graphics.DrawRectangle(pen, templateRect);

            string      img = Info.GetSchemaImage(template.Schema);
            // The icon is drawn only when the schema has an image name present in SummaryIcons;
            // otherwise summaryWidth is 0 and the text starts 12 pixels from the left edge.
            Image       summary = img != null && Analyzer.SummaryIcons.Contains(img) ? Analyzer.SummaryIcons.GetImage(img) : null;

            if (summary != null)
                e.Graphics.DrawImage(summary, templateRect.Left + 8, templateRect.Top + 8);

            int         summaryWidth = summary != null ? summary.Width : 0;

            SizeF		titleMeasure = e.Graphics.MeasureString(template.ID.DisplayName, TitleFont);
            // Example with Width 300, a 32-pixel icon and a 13-pixel title: the box starts at
            // (44,29) and is 250 wide and 43 high.
            RectangleF	descriptionRect = new RectangleF(templateRect.Left + summaryWidth + 12, templateRect.Top + titleMeasure.Height + 16, templateRect.Width - 18 - summaryWidth, templateRect.Height - titleMeasure.Height - 24);
            // Measured with unbounded height, so the result is the text's full wrapped height.
            SizeF		descriptionMeasure = e.Graphics.MeasureString(template.ID.Description, DescriptionFont, new SizeF(descriptionRect.Size.Width, float.MaxValue));
            // True when the text needs at least 8 pixels more than the box (51 or more in the
            // example), meaning ellipsis trimming will cut it off.
            needHint = descriptionMeasure.Height >= descriptionRect.Height + 8;

            StringFormat	descriptionFormat = new StringFormat();
            descriptionFormat.Trimming = StringTrimming.EllipsisCharacter;

            e.Graphics.DrawString(template.ID.DisplayName, TitleFont, usable ? SystemBrushes.WindowText : new SolidBrush(Color.FromArgb(128, 128, 128)), new RectangleF(templateRect.Left + summaryWidth + 12, templateRect.Top + 8, templateRect.Width - 18 - summaryWidth, titleMeasure.Height));
            e.Graphics.DrawString(template.ID.Description, DescriptionFont, usable ? new SolidBrush(Color.FromArgb(64, 64, 64)) : (Brush)new SolidBrush(Color.FromArgb(160, 160, 160)), descriptionRect, descriptionFormat);

            // Button shading follows hover over the whole card, not over each button.
            if (hover)
                EyeCandy.DrawSpecular(e.Graphics, new Rectangle(runRect.Left + 1, runRect.Top + 1, runRect.Width - 1, runRect.Height - 1), EyeCandy.Style.Grey);

            e.Graphics.DrawRectangle(pen, runRect);
            // Centres the icon: with a left edge of 248, a width of 42 and a 16-pixel image, x is
            // 248 + 21 − 8 = 261.
            e.Graphics.DrawImageUnscaled(Icons.Toolbar.GetImage("Run"), runRect.Left + (runRect.Width / 2) - (Icons.Toolbar.ImageList.ImageSize.Width / 2), runRect.Top + (runRect.Height / 2) - (Icons.Toolbar.ImageList.ImageSize.Height / 2));

            if (hover)
                EyeCandy.DrawSpecular(e.Graphics, new Rectangle(editRect.Left + 1, editRect.Top + 1, editRect.Width - 1, editRect.Height - 1), EyeCandy.Style.Grey);

            e.Graphics.DrawRectangle(pen, editRect);
            e.Graphics.DrawImageUnscaled(Icons.Toolbar.GetImage("Edit"), editRect.Left + (editRect.Width / 2) - (Icons.Toolbar.ImageList.ImageSize.Width / 2), editRect.Top + (editRect.Height / 2) - (Icons.Toolbar.ImageList.ImageSize.Height / 2));
        }
    }
}
