using System.Drawing.Drawing2D;


namespace Dundas.Charting.WebControl.Ajax
{
	/// <summary>
	/// Property page interface.
	/// </summary>
	internal interface IPropertyPage
    {
		/// <summary>
		/// Property page name.
		/// </summary>
		string PageName
		{
			get;
		}

		/// <summary>
		/// Property page editing control client ID.
		/// </summary>
		string PageControlClientID
		{
			get;
		}

		/// <summary>
		/// Page is visible or not.
		/// </summary>
		bool Visible
		{
			// Visible is the only member with a setter, so callers can show or hide a page but
			// cannot rename it or change its tab image.
			get;
			set;
		}

		///<summary>
		/// Tab image.
		///</summary>
		string ImageUrl
		{
			get;
		}

		/// <summary>
		/// Property page supports context menus
		/// </summary>
		bool IsContextSupported 
		{
			get;
		}

		/// <summary>
		/// Applies the changes to the control.
		/// </summary>
		void Apply();

		/// <summary>
		/// Creates json string for the client with selected property values. 
		/// </summary>
		void Load();

		/// <summary>
		/// Property pages class.
		/// </summary>
		PropertyPagesClassControl PropertyPages { get; }
    }
}
