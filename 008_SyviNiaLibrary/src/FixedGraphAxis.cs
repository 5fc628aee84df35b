/*
 * Axis with a fixed 0-based range and evenly spaced labels. Changing Max or TickInterval rebuilds
 * the label set and tells the owner to redraw, and label texts are carried over by index.
 */
namespace SyviNia.Library
{
    public class FixedGraphAxis : GraphAxis
    {
        private float min;
        private float max;
        private int tickInterval;

        public FixedGraphAxis(object owner, AxisDirection axisDirection) : base(owner, axisDirection)
        {
            this.min = 0;
            this.max = 0;

            // Assigning through the property rebuilds the labels, which with Max 0 yields an empty
            // set.
            TickInterval = 1;
        }

        public FixedGraphAxis() : this(null, AxisDirection.X)
        {
        }

        public float Min
        {
            // Always 0; Max is stored as an absolute value, so the range never goes below zero.
            get { return 0; }
        }

        public float Max
        {
            get { return this.max; }
            set
            {
                this.max = System.Math.Abs(value);
                RefreshAxisLabels();
            }
        }

        public int TickInterval
        {
            get { return this.tickInterval; }
            set
            {
                this.tickInterval = value;
                RefreshAxisLabels();
            }
        }

        public override string LongestLabel
        {
            get
            {
                // Among labels of equal length, the first one found is kept.
                string longest = "";
                foreach (AxisLabel label in AxisLabels)
                {
                    if (label.Text.Length > longest.Length)
                    {
                        longest = label.Text;
                    }
                }
                return longest;
            }
        }

        protected override void RefreshAxisLabels()
        {
            // specific labels could correspond to values, but these are empty
            AxisLabels tempLabels = new AxisLabels();
            // One label per integer below Max, at fraction tickValue/Max; Max 4 gives positions 0,
            // 0.25, 0.5 and 0.75, and Max 2.5 gives 0, 0.4 and 0.8.
            for (int tickValue = 0; tickValue < Max; tickValue ++)
            {
                tempLabels.Add(tickValue/Max, "");
            }
            int i = 0;
            // If the old set has more labels than the new one, for example after Max shrinks,
            // the texts past the new end are dropped.
            foreach (AxisLabel label in AxisLabels)
            {
                if (i >= tempLabels.Count)
                    break;
                tempLabels[i].Text = label.Text;
                i++;
            }
            AxisLabels = tempLabels;
            InvalidateOwner();
        }

        public float ScreenPosition(float coordinate)
        {
            return coordinate/(max - min);
        }

        public float AxisValue(float position)
        {
            return min + (max - min)*position;
        }
    }
}
