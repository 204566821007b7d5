namespace Dundas.Charting.WebControl.Samples {
	using System;
	using System.Drawing;
    using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	using Dundas.Charting.WebControl;

	/// <summary>
	/// Summary description for ImageMapPieToolTip.
	/// </summary>
	public class ImageMapPieToolTip : System.Web.UI.Page {
		protected Chart Chart1;

		/// <summary>
		/// Charts the newest poll, one pie slice per choice with its vote count.
		/// </summary>
		private  void Page_Load(object sender, System.EventArgs e) {
            string connstr = "provider=Microsoft.jet.OLEDB.4.0;data Source=" + Server.MapPath("vote.Mdb") + ";";
            string cmdstr = "select votenum,vote from vote order by voteid desc";
            System.Data.OleDb.OleDbConnection conn = new System.Data.OleDb.OleDbConnection(connstr);
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(cmdstr, conn);
            conn.Open();
            System.Data.OleDb.OleDbDataReader dr = null;
            dr = cmd.ExecuteReader();
            if (!dr.Read()) {
                dr.Close();
                conn.Close();
                return;
            }
            // The fixed size of 50 limits the chart to 50 choices; more would overflow the array.
            // Unused entries are trimmed before binding.
            double[] dataY = new double[50];
            string[] XValues = new string[50];
            String vote = "";
            vote = vote + dr["vote"];
            String votenum = "";
            votenum = votenum + dr["votenum"];
			String[] vote2 = vote.Split('|');
			String[] votenum2 = votenum.Split('|');
			for (int i=0;i<vote2.Length;i++){
				dataY[i]=Convert.ToInt64(votenum2[i]);
				XValues[i]=vote2[i];
			}
            dr.Close();
            conn.Close();

			Dundas.Charting.WebControl.Series series1 = this.Chart1.Series.Add("My series");
			series1.ChartType="Pie";
			series1.ShadowOffset = 2;
			series1.BorderColor = System.Drawing.Color.DarkGray;
			series1.CustomAttributes = "LabelStyle=Outside";


			// Set ToolTip for each data point
			series1.ToolTip = "#VALX: #VAL{} 人投票";
			series1.LegendToolTip = "#PERCENT";

			// #INDEX becomes the slice index, so clicking a slice reloads the page with pointIndex
			// set and that slice is pulled out.
			series1.Href = "voteview.aspx?pointIndex=#INDEX";
			series1.LegendHref = "voteview.aspx?pointIndex=#INDEX";

			this.Chart1.Title = "自由投票调查系统1.0";

			Array.Resize(ref XValues, vote2.Length);
			Array.Resize(ref dataY, vote2.Length);
			series1.Points.DataBindXY(XValues,dataY);

			// Explode data point if requested
			if(this.Page.Request["pointIndex"] != null) {
				// int.Parse throws on a query value that is not numeric; the range check below
				// only guards in-range numbers.
				int pointIndex = int.Parse(this.Page.Request["pointIndex"]);
				if(pointIndex >= 0 && pointIndex < series1.Points.Count ) {
					// The attribute is appended with no separator, so existing custom attributes
					// on the point would run into it.
					series1.Points[pointIndex].CustomAttributes += "Exploded=true";
				}
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e) {
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
