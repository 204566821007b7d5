/*
 * Shows the newest poll from the Access vote table, records one ballot for it and opens the
 * results chart in a new window. Page_Load reads the row with the highest voteid, splits its
 * pipe-separated choice text and counts, puts a radio or checkbox list in PlaceHolder1 and shows
 * the sum of the counts in label1. Button1_Click reads that top row again, matches the posted form
 * fields to the choices, adds one to each chosen count, joins the counts back with pipes and
 * writes them to the same row by voteid.
 */
namespace vote {
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// index 的摘要说明。
	/// </summary>
	public class index : System.Web.UI.Page {
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Button Button2;
		protected System.Web.UI.WebControls.PlaceHolder PlaceHolder2;
		protected System.Web.UI.WebControls.PlaceHolder PlaceHolder1;
		/// <summary>
		/// Shows the total of all counts for the displayed poll, set again on every load.
		/// </summary>
		protected System.Web.UI.WebControls.Label label1;

		/// <summary>
		/// Shows only the newest poll (highest voteid); an empty table shows no choices.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e) {
            string connstr = "provider=Microsoft.jet.OLEDB.4.0;data Source=" + Server.MapPath("vote.Mdb") + ";";
            // votetype 0 makes a single-choice radio list; any other value makes a checkbox list.
            string cmdstr = "select vote,votenum,votetype from vote order by voteid desc";
            System.Data.OleDb.OleDbConnection conn = new System.Data.OleDb.OleDbConnection(connstr);
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(cmdstr, conn);
            System.Data.OleDb.OleDbDataReader dr = null;
            conn.Open();
            dr = cmd.ExecuteReader();
            if (!dr.Read()) {
                dr.Close();
                conn.Close();
                return;
            }
            String vote = "";
            vote = vote + dr["vote"];
            String votenum = "";
            votenum = votenum + dr["votenum"];
            String votetype = "";
            votetype = votetype + dr["votetype"];
			// Choices and counts are parallel lists matched by index, e.g. "Yes|No" with "3|5"
			// gives Yes=3, No=5 and a total of 8.
			String[] vote2 = vote.Split('|');
			String[] votenum2 = votenum.Split('|');
			System.Web.UI.WebControls.RadioButtonList radio = new RadioButtonList();
			System.Web.UI.WebControls.CheckBoxList check = new CheckBoxList();
			int total =0;
			if(Convert.ToInt32(votetype)==0){
				for(int i=0;i<vote2.Length;i++){
					// Only the display text is HTML-encoded; the value stays raw, and
					// Button1_Click compares the posted "radio1" value against that raw text.
					radio.Items.Add(new ListItem(Server.HtmlEncode(vote2[i]), vote2[i]));
					total+= Convert.ToInt32(votenum2[i]);
				}
				// These fixed IDs are the keys Button1_Click reads from Request.Form ("radio1",
				// "check1$i"), so the control must be rebuilt on each postback before the click is
				// handled.
				radio.ID = "radio1";
				PlaceHolder1.Controls.Add(radio);
			}
			else{
				for(int i=0;i<vote2.Length;i++){
					check.Items.Add(new ListItem(Server.HtmlEncode(vote2[i]), vote2[i]));
					total+= Convert.ToInt32(votenum2[i]);
				}
				check.ID = "check1";
				PlaceHolder1.Controls.Add(check);
			}
            dr.Close();
            conn.Close();
			label1.Text = Convert.ToString(total);

		}

		/// <summary>
		/// Only opens the results window through script written into the response; no vote is
		/// recorded.
		/// </summary>
		private void Button2_Click(object sender, System.EventArgs e) {
			Response.Write("<script language=JavaScript>window.open('voteview.aspx','_blank','left=10,top=20,width=710,height=400');</script>");
		}

		private void Button1_Click(object sender, System.EventArgs e) {
            string connstr = "provider=Microsoft.jet.OLEDB.4.0;data Source=" + Server.MapPath("vote.Mdb") + ";";
            string cmdstr = "select voteid,vote,votenum,votetype from vote order by voteid desc";
            System.Data.OleDb.OleDbConnection conn = new System.Data.OleDb.OleDbConnection(connstr);
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(cmdstr, conn);
            System.Data.OleDb.OleDbDataReader dr = null;
            conn.Open();
            dr = cmd.ExecuteReader();
            if (!dr.Read()) {
                dr.Close();
                cmd.Dispose();
                conn.Close();
                return;
            }
            // The row's id is kept so the update targets the same poll whose counts were read.
            int id = Convert.ToInt32(dr["voteid"]);
             String votenum = "";
            votenum = votenum + dr["votenum"];
            String vote = "";
            vote = vote+dr["vote"];
			String[] vote2 = vote.Split('|');
			String[] votenum2 = votenum.Split('|');
			 // For a checkbox poll each entry becomes "1" if its box was ticked and "0" if not;
			 // for a radio poll it stays unfilled.
			 String[] votenum2_1 = new String[votenum2.Length];
			 String votenum3="";
			  int votetype = Convert.ToInt32(dr["votetype"]);
            dr.Close();
            cmd.Dispose();
            conn.Close();
			
			if(votetype==1)
			for( int i=0;i<votenum2.Length;i++)
				if(Request.Form["check1$"+i+""]!=null)
					votenum2_1[i]="1";
				else
					votenum2_1[i]="0";

			for(int i=0;i<vote2.Length;i++)
					if(votetype==0){
						// At most the one choice whose raw text equals the posted value gains a
						// vote; if nothing was picked, the counts are rewritten unchanged.
						if(Request.Form["radio1"]==vote2[i])
							votenum2[i] = Convert.ToString(Convert.ToInt32(votenum2[i])+1);
						// Each count is appended with a trailing '|', e.g. "3|6|".
						votenum3 =""+votenum3+""+votenum2[i]+"|";
					}
					else{
						if(votenum2_1[i]!="0")
							votenum2[i] = Convert.ToString(Convert.ToInt32(votenum2[i])+1);
						votenum3 =""+votenum3+""+votenum2[i]+"|";
					}
			int votenum3len = votenum3.Length;
			// Removing the last character drops the final '|', turning "3|6|" into "3|6".
			votenum3 = votenum3.Substring(0,votenum3len-1);
            connstr = "provider=Microsoft.jet.OLEDB.4.0;data Source=" + Server.MapPath("vote.Mdb") + ";";
            // OleDb binds '?' parameters by position, so votenum3 must be added before id to match
            // the statement.
            cmdstr = "update vote set votenum=? where voteid=?";
            conn = new System.Data.OleDb.OleDbConnection(connstr);
            cmd = new System.Data.OleDb.OleDbCommand(cmdstr, conn);
            cmd.Parameters.Add(new System.Data.OleDb.OleDbParameter("?", votenum3));
            cmd.Parameters.Add(new System.Data.OleDb.OleDbParameter("?", id));
            conn.Open();
            cmd.ExecuteNonQuery();
            cmd.Dispose();
            conn.Close();
			// After saving, the same results window opens that Button2 opens.
			Response.Write("<script language=JavaScript>window.open('voteview.aspx','_blank','left=10,top=20,width=710,height=400');</script>");
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e) {
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {    
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
