namespace vote {
	using System.ComponentModel;
	using System.Web;
	using System.Web.Services;

	/// <summary>
	///		Summary description for Service1.
	/// </summary>
	public class Service1 : System.Web.Services.WebService {
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// The service exposes no web methods; the constructor only wires designer components.
		/// </summary>
		public Service1() {
			InitializeComponent();
		}
		#region Component Designer generated code
		
		/// <summary> 
		///		Required method for Designer support - do not modify 
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
		}
		/// <summary> 
		///		Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// Only managed components are released, and only when called through Dispose rather
			// than by the finalizer.
			if(disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);		
		}		
		#endregion
	}
}
