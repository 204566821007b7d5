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
	/// Specifies class which describes a moving animation effect that will be used for the current chart.  
    /// When the animation occurs, 
	/// all chart elements from the initial X and Y positions  
	/// are moved towards their final X and Y positions to achieve moving animation. 
	/// Final X and Y coordinates of chart elements are specified by the current position of chart elements that we want to animate.
    /// </summary>
    /// <remarks>
    /// Use this class to apply useful moving animation to the chart.
    /// You should specify initial X and Y coordinates that chart elements will start from.
    /// In this class you can specify the timeframe in which the animation should occur. In order to do this set <see cref="AnimationBase.StartTime"/> and <see cref="AnimationBase.EndTime"/> properties for the animation.
    /// </remarks>
    [
    DefaultProperty( "StartTime" ),
    Description( "Moving Animation Type" )
    ]
	public class MovingAnimation : AnimationBase
	{
        /// <summary>
        /// Hold starting X position.
        /// </summary>
        private float _startPositionX = 0;

        /// <summary>
        /// Hold starting Y position.
        /// </summary>
        private float _startPositionY = 0;

        /// <summary>
        /// Hold animation name.
        /// </summary>
        private string _name = "Moving Animation";

        /// <summary>
        /// Initialize a new instance of the <see cref="MovingAnimation"/> class.
        /// </summary>
        public MovingAnimation()
		{
		}

        /// <summary>
        /// Gets or set animation type name
        /// </summary>
        /// <value>Animation type name</value>
        /// <remarks>
        /// Default name is "Moving Animation".
        /// </remarks>
		[
        Category( "Data" ),
        Description( "Animation Type name." ),
        DefaultValue( "Moving Animation" ),
        Browsable( false ),
        EditorBrowsable( EditorBrowsableState.Never ),
        DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
        SerializationVisibility( SerializationVisibility.Hidden )
        ]
		public string Name
		{
			// Any string is accepted. The name is hidden from designer and page serialization, so
			// it reverts to "Moving Animation" when the object is recreated from markup.
			set 
            {
                _name = value;
			}
			// DefaultValue must keep matching the field initializer so the designer treats the
			// initial name as unchanged.
			get 
            {
                return _name;
			}
		}

        /// <summary>
        /// Gets or sets the X coordinate to Start Moving
        /// </summary>
		[
        Bindable( true ),
        Description( "Gets or sets the X coordinate to Start Moving" ),
        DefaultValue(0f),
        PersistenceMode(PersistenceMode.Attribute)
        ]
        public float StartPositionX
		{
			// Defaults to 0f. DefaultValue(0f) is a float, matching the property type, so the
			// designer recognises 0 as the default and omits it from markup.
			get
			{
                return _startPositionX;
			}

			// Any float is stored, including negative values, NaN and infinities; no range check
			// is made here.
			set
			{
                _startPositionX = value;
			}
		}

        /// <summary>
        /// Gets or sets the Y coordinate to Start Moving.
        /// </summary>
		[
        Bindable( true ),
        Description( "Gets or sets the Y coordinate to Start Moving." ),
        DefaultValue(0f),
        PersistenceMode(PersistenceMode.Attribute)
		]
        public float StartPositionY
		{
			// Defaults to 0f and, like StartPositionX, is written as a tag attribute only when
			// non-zero.
			get
			{
                return _startPositionY;
			}

			// Any float is stored without a range check, negative and non-finite values included.
			set
			{
                _startPositionY = value;
			}
		}
    }
}
