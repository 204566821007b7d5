namespace vote {
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
    using System.Text.RegularExpressions;

	/// <summary>
	///		Summary description for savevote.
	/// </summary>
	public class savevote : System.Web.UI.Page {
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Button Button2;

		protected System.Web.UI.WebControls.RadioButtonList votetype;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox vote;
		public String vote_1;
		protected System.Web.UI.WebControls.RequiredFieldValidator IsnullTextbox;
		public String votenum;

		private void Page_Load(object sender, System.EventArgs e) {
			// Put user code to initialize the page here
		}

		/// <summary>
		/// Stores a new poll from the posted text, one choice per line, keeping at most eleven
		/// non-blank lines, with each count starting at zero.
		/// </summary>
		private void Button1_Click(object sender, System.EventArgs e) {
			String maxvote = "10";
			string votetype = Request.Form["votetype"];
			String vote = Request.Form["vote"];
			// Apostrophes are stripped from the choices even though the insert uses parameters.
			vote=vote.Replace("'","");
		    String[] length = Regex.Split(vote,"\r\n");
			int i = 0;
			for(int j = 0;j<length.Length;j++){
				if (length[j]!=""&&length[j]!=" ")
					{ this.vote_1 = ""+this.vote_1+""+length[j]+"|";i++;	}
				// The check runs after the line is added, so lines 0 to 10 may be kept when
				// maxvote is 10.
				if (j>Convert.ToInt32(maxvote)-1) break ;
			}
			// One zero per kept choice keeps the counts aligned index for index with the choices,
			// e.g. three choices give "0|0|0".
			for(int k = 0;k<i;k++) this.votenum = ""+this.votenum+"0|";
			// Text with no choice to keep is refused with the text box's validator message.
			if (i == 0) { IsnullTextbox.IsValid = false; return; }

			int vote_1len = this.vote_1.Length;
			int votenumlen = this.votenum.Length;
			// This drops the trailing separator.
			this.votenum = this.votenum.Substring(0,votenumlen-1);
			vote = this.vote_1.Substring(0,vote_1len-1);
            String connstr = "provider=Microsoft.jet.OLEDB.4.0;data Source=" + Server.MapPath("vote.Mdb") + ";";
            string cmdstr = "insert into vote(vote,votenum,votetype) values(?,?,?)";
            System.Data.OleDb.OleDbConnection conn = new System.Data.OleDb.OleDbConnection(connstr);
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(cmdstr, conn);
            cmd.Parameters.Add(new System.Data.OleDb.OleDbParameter("?", vote));
            cmd.Parameters.Add(new System.Data.OleDb.OleDbParameter("?", this.votenum));
            // The votetype value 0 means single choice (radio) and any other value means multiple
            // choice (checkbox), as read by index.aspx.
            int votetypeValue = Convert.ToInt32(votetype);
            cmd.Parameters.Add(new System.Data.OleDb.OleDbParameter("?", votetypeValue));
            conn.Open();
            cmd.ExecuteNonQuery();
            cmd.Dispose();
            conn.Close();
			Label1.Visible = true;
			Button2.Visible = true;
		}

		private void Button2_Click(object sender, System.EventArgs e) {
			Response.Redirect("index.aspx");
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
