/*
 * Axis whose Min and Max are exponents of LogBase. Positions map linearly across the exponents,
 * and values and labels are LogBase raised to them.
 */
using System;
using System.Drawing;

namespace SyviNia.Library
{
    public class LogarithmicGraphAxis : ContinuousGraphAxis
    {
        private float logBase;

        /// <summary>
        /// The parameterless ContinuousGraphAxis constructor runs first (owner null, X direction,
        /// tick interval 10) before these assignments.
        /// </summary>
        public LogarithmicGraphAxis(object owner, AxisDirection axisDirection)
        {
            Owner = owner;
            AxisDirection = axisDirection;
            AxisLabels = new AxisLabels();
            ForeColor = Color.Black;
            BackColor = Color.Gray;
            GridColor = Color.Gray;
            ShowGrid = false;
            ShowTicks = true;
            Text = "";
            this.logBase = 10;
        }

        public float LogBase
        {
            get { return this.logBase; }
            set
            {
                this.logBase = value;
                RefreshAxisLabels();
            }
        }

        public override float AxisValue(float position)
        {
            // Example: Min 0, Max 3, position 0.5 gives exponent 1.5 and about 31.6 in base 10.
            float value = Min + (Max - Min)*position;
            return (float) Math.Pow(LogBase, value);
        }

        protected override void RefreshAxisLabels()
        {
            AxisLabels.Clear();
            // Fraction of the axis per step; Min 0, Max 3, interval 1 gives 1/3, with labels 10
            // and 100 at one and two thirds.
            float range = 1f/((Max - Min)/TickInterval);
            AxisLabels.Add(0, Math.Pow(LogBase, Min).ToString());
            AxisLabels.Add(1, Math.Pow(LogBase, Max).ToString());
            int counter = 1;
            for (float tickValue = Min + TickInterval; tickValue < Max; tickValue += TickInterval)
            {
                AxisLabels.Add(range*counter, Math.Pow(LogBase, tickValue).ToString());
                counter++;
            }
            InvalidateOwner();
        }

        public override string LongestLabel
        {
            get
            {
                // Picks the bound whose exponent is larger in magnitude.
                if (Math.Abs(Max) > Math.Abs(Min))
                {
                    return Math.Pow(LogBase, Max).ToString();
                }
                return Math.Pow(LogBase, Min).ToString();
            }
        }
    }
}
