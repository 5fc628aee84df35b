/*
 * Base control for the charts. It holds the series collection and a settings object and provides
 * the parts subclasses share: per-node traffic totals, the two-colour pie for a node, and a
 * tooltip for whichever node the subclass's GetNode hit test returns. RetoChartSettings stores the
 * base colours, flags and node size and serializes them by name. It also turns each change into a
 * repaint request on its Owner control, when one is set.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.Serialization;
using SyviNia.Library;

namespace SyviNia.Charts
{
	/// <summary>
	/// Summary description for RetoChart.
	/// </summary>
	public class RetoChart : UserControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Holds the settings; subclasses may store a derived settings type here and cast it back.
        /// </summary>
        protected RetoChartSettings s = null;
        /// <summary>
        /// Starts as an empty collection, so Series is not null unless a caller assigns null.
        /// </summary>
        protected GraphSeriesCollection series = new GraphSeriesCollection();

		protected RetoChart()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

        public RetoChartSettings Settings
        {
            get
            {
                return s;
            }
            set
            {
                s = value;
                this.Invalidate();
            }
        }

        public GraphSeriesCollection Series
        {
            get
            {
                return series;
            }
            set
            {
                series = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Squared distance lets callers compare distances without taking a square root.
        /// </summary>
        protected double DistanceSquared(double x1, double y1, double x2, double y2)
        {
            return Math.Pow(x1 - x2, 2) + Math.Pow(y1 - y2, 2);
        }

        /// <summary>
        /// Calculates a node number for a mouse event.
        /// </summary>
        /// <param name="x">X coordinate of interest.</param>
        /// <param name="y">Y coordinate of interest.</param>
        /// <returns>The index of the associated network node.</returns>
        public virtual int GetNode(int x, int y)
        {
            // Subclasses supply the hit test; calling GetNode or ToolTip on a chart that does not
            // override this throws.
            throw new Exception("abstract");
        }

        public int GetNode(Point location)
        {
            return GetNode(location.X, location.Y);
        }

        /// <summary>
        /// Paints one node's pie into the given box. RingColor fills it first, and with no traffic
        /// it is covered black. Otherwise the transmit wedge is xd degrees centred on 270, which is
        /// straight up since angles run clockwise from the X axis, and the receive wedge fills the
        /// rest. Example: txd 300 and rxd 100 give xd = 270, so transmit starts at 135 and sweeps
        /// 270, and receive starts at 405 and sweeps 90.
        /// </summary>
        protected void DrawPie(bool visible, float txd, float rxd,
                 Rectangle pie, Graphics g)
        {
            g.FillEllipse(new SolidBrush(Settings.RingColor), pie);
            if (txd + rxd == 0)
            {
                g.FillEllipse(new SolidBrush(System.Drawing.Color.Black), pie);
            }
            else
            {
                float xd = txd / (txd + rxd) * 360;

                g.FillPie(new SolidBrush(s.TransmitColor),
                          pie,
                          (float)(270f - xd / 2.0),
                          xd
                         );
                g.FillPie(new SolidBrush(s.ReceiveColor),
                          pie,
                         (float)(270f + xd / 2.0),
                         360 - xd
                        );
            }
            // Hidden nodes are dimmed by a 155-alpha wash of BorderColor and outlined in
            // BorderColor; visible ones get a RingColor outline.
            if (visible)
                g.DrawEllipse(new Pen(new SolidBrush(s.RingColor)), pie);
            else
            {
                g.FillEllipse(new SolidBrush(Color.FromArgb(155, s.BorderColor)), pie);
                g.DrawEllipse(new Pen(new SolidBrush(s.BorderColor)), pie);
            }
        }

        protected float Transmitted(int index)
        {
            // A node's transmitted total is the sum over its own series, its row.
            return Series[index].SumSize();
        }

        protected float Received(int index)
        {
            // A node's received total is a column sum: the index-th point of every series, the
            // node's own entry included. Every series must have more than index points.
            float received = 0;
            foreach (GraphSeries gs in Series)
                received += gs[index].Size;
            return received;
        }

        public virtual string ToolTip(int x, int y)
        {
            string text = "";
            string tooltip = "";
            // With no node hit, the result is the empty string.
            int node = GetNode(x, y);

            if (node > -1)
            {
                text = Series[node].Text;
                tooltip =
                         "\nTxD: " + Sizing.ToSize(Transmitted(node)) + "B" +
                         "\nRxD: " + Sizing.ToSize(Received(node)) + "B";
            }
            return text + tooltip;
        }
	}

    /// <summary>
    /// A class part of the interface for RetoChart.
    /// </summary>
    [Serializable]
    public class RetoChartSettings : ISerializable
    {

        /// <summary>
        /// Defaults for a new settings object; they stay in place when deserialized data lacks an
        /// entry.
        /// </summary>
        protected internal bool showAllReceived = true;
        protected internal Color borderColor = Color.Black;
        protected internal Color ringColor = Color.White;
        protected internal Color transmitColor = Color.BlueViolet;
        protected internal Color receiveColor = Color.Yellow;
        protected internal bool showShadowed = false;
        protected internal int nodeSize = 15;
        /// <summary>
        /// Owner is left out of serialization. A deserialized object has no Owner until one is
        /// assigned, and until then its changes redraw nothing.
        /// </summary>
        [NonSerialized]
        public RetoChart Owner = null;

        [Description("If true, displays received hits even for disabled nodes.")]
        public bool ShowAllReceived
        {
            get { return showAllReceived; }
            set { showAllReceived = value; this.Invalidate(); }
        }

        [Description("Color of the border.")]
        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; this.Invalidate(); }
        }

        [Description("Color of the outer ring of each miniature pie.")]
        public Color RingColor
        {
            get { return ringColor; }
            set { ringColor = value; this.Invalidate(); }
        }

        [Description("Color of transmissions.")]
        public Color TransmitColor
        {
            get { return transmitColor; }
            set { transmitColor = value; this.Invalidate(); }
        }

        [Description("Color of received traffic.")]
        public Color ReceiveColor
        {
            get { return receiveColor; }
            set { receiveColor = value; this.Invalidate(); }
        }

        [Description("Shows the filtered node traffic shadowed.")]
        public bool ShowShadowed
        {
            get { return showShadowed; }
            set { showShadowed = value; this.Invalidate(); }
        }

        [Description("Diameter of node circle.")]
        public int NodeSize
        {
            get { return nodeSize; }
            set { nodeSize = value; this.Invalidate(); }
        }

        public RetoChartSettings() { }

        // The special constructor is used to deserialize values.
        protected RetoChartSettings(SerializationInfo info, StreamingContext context)
            : this()
        {
            // Reset the property value using the GetValue method.
            SerializationInfoEnumerator e = info.GetEnumerator();

            // Entries are matched by name and unknown names are ignored. Values go through the
            // property setters, which reach Owner only when one is set.
            while (e.MoveNext())
            {
                SerializationEntry entry = e.Current;
                switch (entry.Name)
                {
                    case "ShowAllReceived":
                        ShowAllReceived = (bool)entry.Value;
                        break;
                    case "BorderColor":
                        BorderColor = (Color)entry.Value;
                        break;
                    case "RingColor":
                        RingColor = (Color)entry.Value;
                        break;
                    case "TransmitColor":
                        TransmitColor = (Color)entry.Value;
                        break;
                    case "ReceiveColor":
                        ReceiveColor = (Color)entry.Value;
                        break;
                    case "ShowShadowed":
                        ShowShadowed = (bool)entry.Value;
                        break;
                    case "NodeSize":
                        NodeSize = (int)entry.Value;
                        break;
                }
            }
        }

        // Implement this method to serialize data. The method is called
        // on serialization.
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Use the AddValue method to specify serialized values.
            info.AddValue("ShowAllReceived", ShowAllReceived);
            // These key names must match the case labels in the deserialization constructor.
            info.AddValue("BorderColor", BorderColor);
            info.AddValue("RingColor", RingColor);
            info.AddValue("TransmitColor", TransmitColor);
            info.AddValue("ReceiveColor", ReceiveColor);
            info.AddValue("ShowShadowed", ShowShadowed);
            info.AddValue("NodeSize", NodeSize);
        }

        /// <summary>
        /// Assigns values from one RetoChartSettings object to another.
        /// </summary>
        /// <param name="from">The RetoChartSettings object to copy from.</param>
        public void Assign(RetoChartSettings from)
        {
            // Fields are copied directly without calling Invalidate, and Owner is not copied.
            showAllReceived = from.ShowAllReceived;
            borderColor = from.BorderColor;
            ringColor = from.RingColor;
            transmitColor = from.TransmitColor;
            receiveColor = from.ReceiveColor;
            showShadowed = from.ShowShadowed;
            nodeSize = from.NodeSize;
        }

        /// <summary>
        /// Tells the owner, if any, to invalidate its values and redraw.
        /// </summary>
        public void Invalidate()
        {
            if (Owner != null)
                Owner.Invalidate();
        }

    }
}
