#region Using directives

using System.Drawing;
using System.Drawing.Drawing2D;

#endregion

namespace Dundas.Charting.WebControl
{
    #region ValueA

    #region ValueA class

    /// <summary>
    /// Class is used to hold a animatable value, which can represent
    /// location and the size.
    /// </summary>
    public class ValueA
    {
        // Starting point value
        private float		startValue	= 0;
        // Ending point value
        private float		endValue	= 0;

        // Animation start time
        private double		startTime	= 0;
        // Animation end time
        private double		endTime		= 0;

        // True if animation should be repeated
        private bool		repeat		= false;
        // Optional delay period between two animation repeats
        private double		repeatDelay	= 0;

        /// <summary>
        /// Animation start value
        /// </summary>
        public float StartValue
        {
            // No range check is made here, so the start value may be greater than, equal to or
            // less than the end value.
            get
            {
                // A new instance holds 0 for both values and both times, so nothing moves until
                // they are set.
                return this.startValue;
            }
            set
            {
                this.startValue = value;
            }
        }

        /// <summary>
        /// Animation end value
        /// </summary>
        public float EndValue
        {
            get
            {
                return this.endValue;
            }
            // The end value is the one used by ToPointF and ToRectangleF, so it is what a static
            // rendering shows.
            set
            {
                this.endValue = value;
            }
        }

        /// <summary>
        /// Animation start time
        /// </summary>
        public double StartTime
        {
            get
            {
                return this.startTime;
            }
            // Start and end times are stored as given; nothing here checks that the end time
            // follows the start time.
            set
            {
                this.startTime = value;
            }
        }

        /// <summary>
        /// Animation end time
        /// </summary>
        public double EndTime
        {
            get
            {
                return this.endTime;
            }
            set
            {
                this.endTime = value;
            }
        }

        /// <summary>
        /// Return true if animation should be repeated
        /// </summary>
        public bool Repeat
        {
            get
            {
                return this.repeat;
            }
            // Repeat and RepeatDelay are only stored here; this class does not compute any repeat
            // timing.
            set
            {
                this.repeat = value;
            }
        }

        /// <summary>
        /// Optional delay period between two animation repeats
        /// </summary>
        public double RepeatDelay
        {
            get
            {
                return this.repeatDelay;
            }
            // The delay is kept apart from the start and end times, so one cycle is still measured
            // from StartTime to EndTime.
            set
            {
                this.repeatDelay = value;
            }
        }

        #endregion // ValueA class
    }
    #endregion // ValueA

    #region ColorA class

    /// <summary>
    /// This class is used to hold information about the animatable color 
    /// objects
    /// </summary>
	public class ColorA
	{
        // Start 
        private System.Drawing.Color	startColor		= System.Drawing.Color.Transparent;
        // End 
        private System.Drawing.Color	endColor		= System.Drawing.Color.Transparent;

        // Animation start time
        private double		startTime	= 0;
        // Animation end time
        private double		endTime		= 0;

        // True if animation should be repeated
        private bool		repeat		= false;
        // Optional delay period between two animation repeats
        private double		repeatDelay	= 0;

        /// <summary>
        /// Start color
        /// </summary>
        public System.Drawing.Color StartColor
        {
            // A new instance starts and ends at Transparent, so an unset colour animation draws
            // nothing visible.
            get
            {
                return this.startColor;
            }
            set
            {
                this.startColor = value;
            }
        }

        /// <summary>
        /// End color
        /// </summary>
        public System.Drawing.Color EndColor
        {
            get
            {
                return this.endColor;
            }
            set
            {
                this.endColor = value;
            }
        }

        /// <summary>
        /// Animation start time
        /// </summary>
        public double StartTime
        {
            get
            {
                return this.startTime;
            }
            set
            {
                this.startTime = value;
            }
        }

        /// <summary>
        /// Animation end time
        /// </summary>
        public double EndTime
        {
            get
            {
                return this.endTime;
            }
            set
            {
                this.endTime = value;
            }
        }

        /// <summary>
        /// Return true if animation should be repeated
        /// </summary>
        public bool Repeat
        {
            get
            {
                return this.repeat;
            }
            // Repeat and RepeatDelay are only stored here; this class does not compute any repeat
            // timing.
            set
            {
                this.repeat = value;
            }
        }

        /// <summary>
        /// Optional delay period between two animation repeats
        /// </summary>
        public double RepeatDelay
        {
            get
            {
                return this.repeatDelay;
            }
            set
            {
                this.repeatDelay = value;
            }
        }

        /// <summary>
        /// Makes a full copy of the object.
        /// </summary>
        /// <returns>Copy of the object.</returns>
        internal ColorA Duplicate()
        {
            // Color is a value type, so every field is copied by value and the copy shares no
            // state with the source.
            ColorA copy = new ColorA();

            // Every private field must be listed here; a field added later and left out would keep
            // its default in the copy.
            copy.endColor = this.endColor;
            copy.endTime = this.endTime;
            copy.repeat = this.repeat;
            copy.repeatDelay = this.repeatDelay;
            copy.startColor = this.startColor;
            copy.startTime = this.startTime;
            return copy;
        }
    }

    #endregion // ColorA

    #region PointA

    #region PointA class

    /// <summary>
    /// Class is used to hold a animatable PointF object structure.
    /// </summary>
    public class PointA
    {
        // Animatable structure defines animatable X property
        private ValueA X_A = new ValueA();
        // Animatable structure defines animatable Y property
        private ValueA Y_A = new ValueA();

        /// <summary>
        /// Animatable structure defines animatable X property
        /// </summary>
        public ValueA X
        {
            get
            {
                return this.X_A;
            }
            // The setter keeps the reference it is given, so two points can share one ValueA and
            // change together.
            set
            {
                this.X_A = value;
            }
        }

        /// <summary>
        /// Animatable structure defines animatable Y property
        /// </summary>
        public ValueA Y
        {
            get
            {
                return this.Y_A;
            }
            set
            {
                this.Y_A = value;
            }
        }

        /// <summary>
        /// Converts the current PointA object into a PointF object value
        /// </summary>
        /// <returns>Corresponding PointF structure</returns>
        public System.Drawing.PointF ToPointF()
        {
            // Only the end values are used, so a point with X ending at 10 and Y ending at 20
            // becomes (10, 20) whatever its start values are.
            return new System.Drawing.PointF(this.X_A.EndValue, this.Y_A.EndValue);
        }
    }

    #endregion

    #endregion

    #region RectangleA

    #region RectangleA class

    /// <summary>
    /// Class is used to hold a animatable RectangleF object structure.
    /// </summary>
    public class RectangleA
    {
        // Animatable structure defines animatable X property
        private ValueA X_A = new ValueA();
        // Animatable structure defines animatable Y property
        private ValueA Y_A = new ValueA();
        // Animatable structure defines animatable Width property
        private ValueA Width_A = new ValueA();
        // Animatable structure defines animatable Height property
        private ValueA Height_A = new ValueA();

        /// <summary>
        /// Animatable structure defines animatable X property
        /// </summary>
        public ValueA X
        {
            get
            {
                return this.X_A;
            }
            // The setter keeps the reference it is given, so several rectangles can share one
            // ValueA and change together.
            set
            {
                this.X_A = value;
            }
        }

        /// <summary>
        /// Animatable structure defines animatable Y property
        /// </summary>
        public ValueA Y
        {
            get
            {
                return this.Y_A;
            }
            set
            {
                this.Y_A = value;
            }
        }

        /// <summary>
        /// Animatable structure defines animatable Width property
        /// </summary>
        public ValueA Width
        {
            get
            {
                return this.Width_A;
            }
            set
            {
                this.Width_A = value;
            }
        }

        /// <summary>
        /// Animatable structure defines animatable Height property
        /// </summary>
        public ValueA Height
        {
            get
            {
                return this.Height_A;
            }
            set
            {
                this.Height_A = value;
            }
        }

        /// <summary>
        /// Converts the current RectangleA object into a RectangleF object value
        /// </summary>
        /// <returns>Corresponding RectangleF structure</returns>
        public System.Drawing.RectangleF ToRectangleF()
        {
            // Only the end values are used; X, Y, Width and Height ending at 0, 0, 100 and 50 give
            // a 100 by 50 rectangle at the origin.
            return new System.Drawing.RectangleF(
                this.X_A.EndValue,
                this.Y_A.EndValue,
                this.Width_A.EndValue,
                this.Height_A.EndValue);
        }
    }

    #endregion

    #endregion
}
