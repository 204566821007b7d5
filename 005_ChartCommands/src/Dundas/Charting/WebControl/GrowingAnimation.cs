using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing.Drawing2D;
using System.Timers;

using Dundas.Charting.WebControl;
using Dundas.Charting.WebControl.Utilities;

namespace Dundas.Charting.WebControl
{
	/// <summary>
	/// Specifies class which describes a growing elements of the chart animation.
	/// </summary>
    /// <remarks>
    /// Use this class to end with useful growing animation built in to the Dundas chart. It is possible to specify 
    /// <see cref="AnimationBase.StartTime"/> and <see cref="AnimationBase.EndTime"/> 
    /// properties in order to select the timeframe in which growing animation should occur. 
    /// </remarks>
    [
    DefaultProperty( "StartTime" ),
    Description( "Growing Animation Type" )
    ]
	public class GrowingAnimation : AnimationBase
	{
        /// <summary>
        /// Hold animation name.
        /// </summary>
        string _name = "Growing Animation";

        /// <summary>
        /// Initialize a new instance of the <see cref="GrowingAnimation"/> class.
        /// </summary>
        public GrowingAnimation()
		{
		}

		/// <summary>
        /// Gets or sets animation type name.
		/// </summary>
        /// <value>Animation type name.</value>
        /// <remarks>
        /// Default name is "Growing Animation".
        /// </remarks>
		[
        Category( "Data" ),
        Description( "Animation Type name." ),
        DefaultValue( "Growing Animation" ),
        Browsable( false ),
        EditorBrowsable( EditorBrowsableState.Never ),
        DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
        SerializationVisibility( SerializationVisibility.Hidden )
        ]
        public string Name
		{
			// The setter stores any string, including null or empty, without checks. The name is
			// hidden from the property grid, IntelliSense and both designer and page persistence,
			// so a value set here lives only for the current object and is not written to markup.
			set 
            {
                _name = value;
			}
			// Returns "Growing Animation" until the setter replaces it; the DefaultValue attribute
			// must stay equal to the field initializer, or the designer will treat the default as
			// changed.
			get 
            {
                return _name;
			}
		}
	}
}
