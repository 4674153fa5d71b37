/*
 * Draws an admin sales chart from OrderDB figures. The view depends on the index selected in
 * rblMode: daily order counts, daily sales totals, or sales totals per hour of day. Page_Load
 * resets the 30-day window in StartTime and EndTime on every request, then calls at most one Init
 * method, which walks that window a day at a time and uses StartTime as its cursor. Each Init
 * method fills a named series already defined on Chart1 and adds a semi-transparent spline copy of
 * the same values as a trend overlay. The SetAxisInterval overloads give labels, tick marks and
 * grid lines one shared spacing.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Dundas.Charting.WebControl;
using quatetra;

namespace quatetra.Admin
{
	/// <summary>
	/// SaleState 的摘要说明。
	/// </summary>
	public class SaleState : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lblOrderCount;
		protected System.Web.UI.WebControls.Label lblSellTotal;
		protected System.Web.UI.WebControls.RadioButtonList rblMode;
		protected Dundas.Charting.WebControl.Chart Chart1;
		
		/// <summary>
		/// Bounds of the window for the daily views. The loops advance StartTime, so it must be set
		/// again before each chart is built, which Page_Load does on every request.
		/// </summary>
		DateTime StartTime;
		DateTime EndTime;

		private void Page_Load(object sender, System.EventArgs e)
		{
			StartTime = DateTime.Now.AddDays(-30);
			EndTime = DateTime.Now;

			// Today's totals are filled only on the first load. On postbacks the labels keep their
			// earlier text and only the chart is rebuilt.
			if (!IsPostBack)
				SetTodayStat();

			Chart1.Legend.Enabled = false;
			// The chart is rebuilt on every request, postbacks included, so changing rblMode
			// redraws it. An index outside 0 to 2, such as -1 when nothing is selected, draws no
			// data.
			switch (rblMode.SelectedIndex)
			{
				case 0: //订单统计
					InitOrderAnalysis();
					break;

				case 1: //销售额统计
					InitSellAnalysis();
					break;
				
				case 2: //销售时段统计
					InitTimeAnalysis();
					break;
			}
		}

		/// <summary>
		/// 今日数据统计
		/// </summary>
		private void SetTodayStat()
		{
			OrderDB order = new OrderDB();
			// Passing 0 gives the same offset that the daily loops pass for their last point,
			// where EndTime minus StartTime is under one day.
			lblOrderCount.Text = "<b>" + order.GetOrderCount(0) + "</b>";
			lblSellTotal.Text = "<b>" + string.Format("{0:c}", order.GetSellTotal(0)) + "</b>";
		}

		/// <summary>
		/// 时段分析
		/// </summary>
		private void InitTimeAnalysis()
		{
			OrderDB order = new OrderDB();
			Chart1.ChartAreas["Default"].AxisX.LabelStyle.Format = "HH";
			Chart1.Series["OrderAnalysis"].Color = Color.DarkCyan;
			SetAxisInterval2(Chart1.ChartAreas["Default"].AxisX2, 1, DateTimeIntervalType.Hours);
			Chart1.ChartAreas["Default"].AxisX.LabelStyle.FontAngle = 24;
			Chart1.Series["TimeAnalysis"].ShowLabelAsValue = true;

			Series trend = new Series("Spline");
			trend.ChartType = "Spline";
			trend.BorderWidth = 2;
			trend.ShadowOffset = 2;
			trend.Color = Color.FromArgb(150, 0x48, 0xff, 0xa3);
			decimal sellTotal;
			// One point for each hour index from 0 to 23, labelled "0:00" to "23:00". The bar
			// series and the spline get identical values.
			for (int i = 0; i < 24; i++)
			{
				sellTotal = order.GetTimeSellTotal(i);
				Chart1.Series["TimeAnalysis"].Points.AddXY(i + ":00", new object[] { sellTotal });
				trend.Points.AddXY(i + ":00", new object[] { sellTotal });
			}

			Chart1.Series.Add(trend);
		}

		/// <summary>
		/// 订单数据分析
		/// </summary>
		private void InitOrderAnalysis()
		{
			OrderDB order = new OrderDB();
			Chart1.ChartAreas["Default"].AxisX.LabelStyle.Format = "M";
			Chart1.Series["OrderAnalysis"].Color = Color.DarkCyan;
			SetAxisInterval(Chart1.ChartAreas["Default"].AxisX, 1, DateTimeIntervalType.Days);
			Chart1.ChartAreas["Default"].AxisX.LabelStyle.FontAngle = 30;
			Chart1.Series["OrderAnalysis"].ShowLabelAsValue = true;

			//趋势线
			Series trend = new Series("Spline");
			trend.ChartType = "Spline";
			trend.BorderWidth = 3;
			trend.ShadowOffset = 2;
			trend.Color = Color.FromArgb(150, 0x48, 0xff, 0xa3);
			int orderCount;
			DateTime pointTime;
			// Inclusive loop over 31 days. With StartTime at now minus 30 days, the first call
			// passes (EndTime - StartTime).Days = 30. Each step lowers that by one, and the last
			// point, at the current time, passes 0.
			while (StartTime <= EndTime)
			{
				pointTime = StartTime;
				orderCount = order.GetOrderCount((EndTime - StartTime).Days);
				Chart1.Series["OrderAnalysis"].Points.AddXY(pointTime, new object[] { orderCount });
				trend.Points.AddXY(pointTime, new object[] { orderCount });
				StartTime = StartTime.AddDays(1);
			}

			Chart1.Series.Add(trend);
		}

		private void InitSellAnalysis()
		{
			OrderDB order = new OrderDB();
			Chart1.ChartAreas["Default"].AxisX.LabelStyle.Format = "M";
			Chart1.Series["SellAnalysis"].Color = Color.DarkCyan;
			SetAxisInterval(Chart1.ChartAreas["Default"].AxisX, 1, DateTimeIntervalType.Days);
			Chart1.ChartAreas["Default"].AxisX.LabelStyle.FontAngle = 30;
			Chart1.Series["SellAnalysis"].ShowLabelAsValue = true;

			//趋势线
			Series trend = new Series("Spline");
			trend.ChartType = "Spline";
			trend.BorderWidth = 3;
			trend.ShadowOffset = 2;
			trend.Color = Color.FromArgb(150, 0x48, 0xff, 0xa3);
			decimal sellTotal;
			DateTime pointTime;
			while (StartTime <= EndTime)
			{
				pointTime = StartTime;
				// Same 31-step walk as the order view, so GetSellTotal gets a day offset running
				// from 30 down to 0.
				sellTotal = order.GetSellTotal((EndTime - StartTime).Days);
				Chart1.Series["SellAnalysis"].Points.AddXY(pointTime, new object[] { sellTotal });
				trend.Points.AddXY(pointTime, new object[] { sellTotal });
				StartTime = StartTime.AddDays(1);
			}
			Chart1.Series.Add(trend);
		}

		/// <summary>
		/// Uses an automatic offset type and passes everything on to the five-argument overload.
		/// </summary>
		public void SetAxisInterval(Axis axis, double interval, DateTimeIntervalType intervalType)
		{
			SetAxisInterval(axis, interval, intervalType, 0, DateTimeIntervalType.Auto);
		}
		/// <summary>
		/// Same as SetAxisInterval, except that the zero offset is typed as hours.
		/// </summary>
		public void SetAxisInterval2(Axis axis, double interval, DateTimeIntervalType intervalType)
		{
			SetAxisInterval(axis, interval, intervalType, 0, DateTimeIntervalType.Hours);
		}
		/// <summary>
		/// Sets one interval and offset on labels, major tick marks and major grid lines, so all
		/// three line up along the axis.
		/// </summary>
		public void SetAxisInterval(Axis axis, double interval, DateTimeIntervalType intervalType, double intervalOffset, DateTimeIntervalType intervalOffsetType)
		{
			axis.LabelStyle.Interval = interval;
			axis.LabelStyle.IntervalType = intervalType;
			axis.LabelStyle.IntervalOffset = intervalOffset;
			axis.LabelStyle.IntervalOffsetType = intervalOffsetType;

			axis.MajorTickMark.Interval = interval;
			axis.MajorTickMark.IntervalType = intervalType;
			axis.MajorTickMark.IntervalOffset = intervalOffset;
			axis.MajorTickMark.IntervalOffsetType = intervalOffsetType;

			axis.MajorGrid.Interval = interval;
			axis.MajorGrid.IntervalType = intervalType;
			axis.MajorGrid.IntervalOffset = intervalOffset;
			axis.MajorGrid.IntervalOffsetType = intervalOffsetType;
		}
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit, so Page_Load is attached before the
			// Load event fires.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
