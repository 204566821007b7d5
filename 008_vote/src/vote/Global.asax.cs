namespace vote {
	using System;

	/// <summary>
	///		Summary description for Global.
	/// </summary>
	public class Global : System.Web.HttpApplication {
		/// <summary>
		/// The constructor wires designer components; the empty event handlers are placeholders
		/// that ASP.NET binds by name.
		/// </summary>
		public Global() {
			InitializeComponent();
		}	
		
		/// <summary>
		/// Runs once per application domain; any shared setup such as the database path would
		/// belong here.
		/// </summary>
		protected void Application_Start(Object sender, EventArgs e) {
		}
 
		protected void Session_Start(Object sender, EventArgs e) {
		}

		protected void Application_BeginRequest(Object sender, EventArgs e) {
		}

		protected void Application_EndRequest(Object sender, EventArgs e) {
		}

		protected void Application_AuthenticateRequest(Object sender, EventArgs e) {
		}

		/// <summary>
		/// Unhandled exceptions from the pages, including failed database opens, reach this
		/// handler, which currently does nothing.
		/// </summary>
		protected void Application_Error(Object sender, EventArgs e) {
		}

		protected void Session_End(Object sender, EventArgs e) {
		}

		protected void Application_End(Object sender, EventArgs e) {
		}
		#region Web Form Designer generated code
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {    
		}
		#endregion
	}
}
