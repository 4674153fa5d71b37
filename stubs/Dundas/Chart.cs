// Stand-in for Dundas Chart for ASP.NET (Dundas.Charting.WebControl, not served): keeps the series and points the
// page gives it and renders them as a plain HTML table. Only the members src/Admin/SaleState.aspx.cs calls.
using System;
using System.Collections;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Dundas.Charting.WebControl
{
	public enum DateTimeIntervalType { Auto, Hours, Days }

	public class Legend
	{
		public bool Enabled = true;
	}

	public class AxisInterval
	{
		public double Interval;
		public DateTimeIntervalType IntervalType;
		public double IntervalOffset;
		public DateTimeIntervalType IntervalOffsetType;
	}

	public class LabelStyle : AxisInterval
	{
		public string Format = "";
		public int FontAngle;
	}

	public class Axis
	{
		public LabelStyle LabelStyle = new LabelStyle();
		public AxisInterval MajorTickMark = new AxisInterval();
		public AxisInterval MajorGrid = new AxisInterval();
	}

	public class ChartArea
	{
		public string Name { get; set; }
		public Axis AxisX = new Axis();
		public Axis AxisX2 = new Axis();
	}

	public class ChartAreaCollection : ArrayList
	{
		public ChartArea this[string name]
		{
			get
			{
				foreach (ChartArea a in this)
					if (a.Name == name) return a;
				ChartArea added = new ChartArea();
				added.Name = name;
				Add(added);
				return added;
			}
		}
	}

	public class DataPoint
	{
		public object X;
		public object[] Y;
	}

	public class DataPointCollection : ArrayList
	{
		public void AddXY(object x, params object[] y)
		{
			DataPoint p = new DataPoint();
			p.X = x;
			p.Y = y;
			Add(p);
		}
	}

	public class Series
	{
		public string Name { get; set; }
		public string ChartType = "Column";
		public int BorderWidth = 1;
		public int ShadowOffset;
		/// <summary>
		/// Color, BorderWidth, ShadowOffset and ShowLabelAsValue are stored but never drawn in this
		/// stub, whereas the real control paints them into its chart image.
		/// </summary>
		public Color Color = Color.Empty;
		public bool ShowLabelAsValue;
		public DataPointCollection Points = new DataPointCollection();

		public Series() { }
		public Series(string name) { Name = name; }
	}

	public class SeriesCollection : ArrayList
	{
		public Series this[string name]
		{
			get
			{
				foreach (Series s in this)
					if (s.Name == name) return s;
				Series added = new Series(name);
				Add(added);
				return added;
			}
		}
	}

	public class Chart : System.Web.UI.WebControls.WebControl
	{
		public Legend Legend = new Legend();
		private ChartAreaCollection chartAreas = new ChartAreaCollection();
		private SeriesCollection series = new SeriesCollection();

		// Declared in the view as <ChartAreas> and <Series> inner collections, as the real control is.
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public ChartAreaCollection ChartAreas { get { return chartAreas; } }
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public SeriesCollection Series { get { return series; } }

		protected override void Render(HtmlTextWriter writer)
		{
			string format = ChartAreas["Default"].AxisX.LabelStyle.Format;
			writer.Write("<table id=\"" + ClientID + "\" class=\"chart\" border=\"1\">");
			foreach (Series s in Series)
			{
				if (s.Points.Count == 0) continue;
				writer.Write("<tr><th colspan=\"2\">" + HttpUtility.HtmlEncode(s.Name) + " (" + s.ChartType + ")</th></tr>");
				foreach (DataPoint p in s.Points)
				{
					string x = (p.X is DateTime && format != "") ? ((DateTime)p.X).ToString(format) : Convert.ToString(p.X);
					// Only the first Y value of each point is written; extra values given to AddXY
					// are kept but not shown, while the real chart uses them for types that plot
					// several values.
					writer.Write("<tr><td>" + HttpUtility.HtmlEncode(x) + "</td><td>" + Convert.ToString(p.Y[0]) + "</td></tr>");
				}
			}
			writer.Write("</table>");
		}
	}
}
