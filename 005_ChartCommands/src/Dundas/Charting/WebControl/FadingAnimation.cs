using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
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
	/// Specifies class which describes a fading appearance the graph 
	/// Elements will be displayed with using <see cref="AnimationBase.StartTime"/> and <see cref="AnimationBase.EndTime"/>.
	/// </summary>
	[
	DefaultProperty( "StartTime" ),
	Description( "Fading Animation Type" )
    ]
	public class FadingAnimation : AnimationBase
	{
        /// <summary>
        /// Hold animation name.
        /// </summary>
        private string _name = "Fading Animation";

        /// <summary>
        /// Hold color of fading Fill color at the animation start.
        /// </summary>
        private System.Drawing.Color _startFillColor = System.Drawing.Color.Transparent;

        /// <summary>
        /// Hold color of fading Shadow color at the animation start.
        /// </summary>
        private System.Drawing.Color _startShadowColor = System.Drawing.Color.Transparent;

        /// <summary>
        /// Hold color of fading Border color at the animation start.
        /// </summary>
        private System.Drawing.Color _startBorderColor = System.Drawing.Color.Transparent;

        /// <summary>
        /// Hold color of fading Text color at the animation start.
        /// </summary>
        private System.Drawing.Color _startTextColor = System.Drawing.Color.Transparent;

        /// <summary>
        /// Hold color of fading Gradient color at the animation start.
        /// </summary>
        private System.Drawing.Color _startGradientColor = System.Drawing.Color.Transparent;

        /// <summary>
        /// Initialize a new instance of the <see cref="FadingAnimation"/> class.
        /// </summary>
        public FadingAnimation()
		{
		}


        /// <summary>
        /// Gets or sets animation type name
        /// </summary>
        /// <value>Animation type name</value>
        /// <remarks>
        /// Default name is "Fading Animation".
        /// </remarks>
		[
        Category( "Data" ),
        Description( "Animation Type name." ),
        DefaultValue( "Fading Animation" ),
        Browsable( false ),
        EditorBrowsable( EditorBrowsableState.Never ),
        DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
        SerializationVisibility( SerializationVisibility.Hidden )
        ]
        public string Name
		{
			// Any string is accepted, null included. Because the property is hidden from designer
			// and page serialization, a custom name is not kept in markup and reverts to "Fading
			// Animation" when the object is rebuilt.
			set 
            {
                _name = value;
			}
			// The DefaultValue attribute repeats the field initializer; both must change together
			// or the designer will see a default name as modified.
			get 
            {
                return _name;
			}
		}

        /// <summary>
        /// Gets or set the Fading Fill color at the start of the animation sequence.
        /// </summary>
		[
        Category( "Start Colors" ),
        Bindable( true ),
        Description( "Gets or set the Fading Fill color at the start of the animation sequence." ),
        DefaultValue( typeof( System.Drawing.Color ), "Transparent" ),
        PersistenceMode(PersistenceMode.Attribute)
        ]
        public System.Drawing.Color StartFillColor
		{
			// Defaults to Transparent. PersistenceMode.Attribute writes a non-default colour as a
			// tag attribute, while a Transparent value matches DefaultValue and is omitted from
			// markup.
			get
			{
                return _startFillColor;
			}

			// Any Color is stored as given, including Color.Empty, which differs from Transparent
			// and so would be persisted as a changed value.
			set
			{
                _startFillColor = value;
			}
		}

        /// <summary>
        /// Gets or set the Fading Shadow color at the start of the animation sequence.
        /// </summary>
		[
        Category( "Start Colors" ),
        Bindable( true ),
        Description( "Gets or set the Fading Shadow color at the start of the animation sequence." ),
        DefaultValue( typeof( System.Drawing.Color ), "Transparent" ),
        PersistenceMode(PersistenceMode.Attribute)
        ]
		public System.Drawing.Color StartShadowColor
		{
			// Same default and persistence rule as StartFillColor: Transparent is left out of
			// markup, other colours are written as an attribute.
			get
			{
                return _startShadowColor;
			}

			// Stored without validation; the field initializer and the DefaultValue string
			// "Transparent" must stay in step.
			set
			{
                _startShadowColor = value;
			}
		}

        /// <summary>
        /// Gets or set the Fading Border color at the start of the animation sequence
        /// </summary>
		[
        Category( "Start Colors" ),
        Bindable( true ),
        Description( "Gets or set the Fading Border color at the start of the animation sequence" ),
        DefaultValue( typeof( System.Drawing.Color ), "Transparent" ),
        PersistenceMode(PersistenceMode.Attribute)
        ]
		public System.Drawing.Color StartBorderColor
		{
			// Transparent by default, so an unset border colour produces no attribute in the saved
			// page.
			get
			{
                return _startBorderColor;
			}

			// Stored as given; no alpha or range check is made here.
			set
			{
                _startBorderColor = value;
			}
		}

        /// <summary>
        /// Gets or set the Fading Text color at the start of the animation sequence
        /// </summary>
		[
        Category( "Start Colors" ),
        Bindable( true ),
        Description( "Gets or set the Fading Text color at the start of the animation sequence" ),
        DefaultValue( typeof( System.Drawing.Color ), "Transparent" ),
        PersistenceMode(PersistenceMode.Attribute)
        ]
        public System.Drawing.Color StartTextColor
		{
			// Transparent by default and omitted from markup while unchanged.
			get
			{
                return _startTextColor;
			}

			// Stored as given; changing the field initializer also requires changing the
			// DefaultValue attribute.
			set
			{
                _startTextColor = value;
			}
		}

        /// <summary>
        /// Gets or set the Fading Gradient color at the start of the animation sequence
        /// </summary>
		[
        Category( "Start Colors" ),
        Bindable( true ),
        Description( "Gets or set the Fading Gradient color at the start of the animation sequence" ),
        DefaultValue( typeof( System.Drawing.Color ), "Transparent" ),
        PersistenceMode(PersistenceMode.Attribute)
        ]
        public System.Drawing.Color StartGradientColor
		{
			// Transparent by default; like the other start colours it is bindable and persisted as
			// an attribute only when it differs from that default.
			get
			{
                return _startGradientColor;
			}

			// Stored as given without validation.
			set
			{
                _startGradientColor = value;
			}
		}
    }
}
