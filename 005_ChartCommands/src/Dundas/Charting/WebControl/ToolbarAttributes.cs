using System;
using System.Drawing;
using System.Security;
using System.Drawing.Design;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.IO;
using System.Text;
using System.Web.UI;
using System.Resources;
using Microsoft.CSharp;
using ChartCommands;
using Dundas.Charting.WebControl;
using Dundas.Charting.WebControl.Utilities;
using DCC = Dundas.Charting.WebControl;
using DCU = Dundas.Charting.WebControl.Utilities;
using SR = Dundas.Charting.WebControl.SR;

namespace Dundas.Charting.WebControl
{
	/// <summary>
	/// <b>ToolbarAttributes</b> class is holding information about chart toolbar.
	/// </summary>
	public class ToolbarAttributes : IChartElement
	{
		#region Fields and Constructors

		/// <summary>
		/// Parent object reference.
		/// </summary>
		private IChartElement	_parent = null;

		/// <summary>
		/// Reference on parent chart object.
		/// </summary>
		private ChartPicture	_chart = null;

		/// <summary>
		/// Flag that indicates if toolbar is enabled.
		/// </summary>
		private bool _enabled = false;

		/// <summary>
		/// Flag that indicates if toolbar can be moved with the mouse
		/// </summary>
		private bool _allowMouseMoving = true;

		/// <summary>
		/// Toolbar background color.
		/// </summary>
		private Color _backColor = Color.Empty;

		/// <summary>
		/// Toolbar border color.
		/// </summary>
		private Color _borderColor = Color.Black;

		/// <summary>
		/// Toolbar border width.
		/// </summary>
		private int _borderWidth = 1;

		/// <summary>
		/// Toolbar border style.
		/// </summary>
		private ChartDashStyle _borderStyle = ChartDashStyle.Solid;

		/// <summary>
		/// Toolbar shadow offset.
		/// </summary>
		private int _shadowOffset = 0;

		/// <summary>
		/// Toolbar shadow color.
		/// </summary>
		private Color _shadowColor = Color.FromArgb(128, 0, 0, 0);

		/// <summary>
		/// Toolbar rectangle position.
		/// </summary>
		private ElementPosition _position = new ElementPosition();

		/// <summary>
		/// Chart toolbar docking.
		/// </summary>
		private ToolbarDocking _docking = ToolbarDocking.Top;

		/// <summary>
		/// Toolbar placement related to the chart.
		/// </summary>
		private ToolbarPlacement _placement = ToolbarPlacement.InsideChart;

		/// <summary>
		/// Toolbar items.
		/// </summary>
		private CommandUIItemCollection _items = null;

		/// <summary>
		/// Toolbar border skin style.
		/// </summary>
		private BorderSkinAttributes _borderSkin = null;

		/// <summary>
		/// Size of the mouse moving area.
		/// </summary>
		private int _spacing = 7;

		/// <summary>
		/// Flag that indicates if toolbar attributes were changed
		/// </summary>
		private bool _attrChanged = false;

		/// <summary>
		/// Flags used to reset serialization named property.
		/// </summary>
		private bool				_serializeResetFlag = false;

		private ArrayList _cachedCommandItems = new ArrayList();

		/// <summary>
		/// Default constructor.
		/// </summary>
		public ToolbarAttributes()
		{
			// create the command items
			this._items = new CommandUIItemCollection( this );

			// create border skin attributes
			this._borderSkin = new BorderSkinAttributes();
			this._borderSkin._parent = this;
			// An empty page color is left for the chart to resolve.
			this._borderSkin.PageColor = Color.Empty;
		}
		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <param name="parent">Parent ChartArea object.</param>
		internal ToolbarAttributes( IChartElement parent ) : this()
		{
			// A null parent is rejected. The public constructor leaves the parent unset.
			if(parent == null)
			{
				throw( new ArgumentNullException( "parent" ));
			}
			this._parent = parent;

			// Set object parent
			((IChartElement)this).Parent = parent;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the flag that indicates if toolbar is enabled.
		/// </summary>
		[
		Category( "Appearance" ),
		DefaultValue( false ),
		NotifyParentProperty( true ),
		Description( "Gets or sets the flag that indicates if toolbar is enabled." ),
		ParenthesizePropertyName( true ),
		RefreshProperties( RefreshProperties.Repaint )
		]
		public bool Enabled
		{
			get
			{
				return this._enabled;
			}
			set
			{
				// Only a real change marks the toolbar dirty. The other setters always mark it.
				if( this._enabled != value )
				{
					this._enabled = value;
					this.MarkDirty();
				}
			}
		}

		/// <summary>
		/// Chart toolbar rectangle position
		/// </summary>
		[
		Category( "Position" ),
		Bindable( true ),
		Description( "Chart toolbar rectangle position." ),
		PersistenceMode( PersistenceMode.InnerProperty ),
		NotifyParentProperty( true ),
		SerializationVisibility( Utilities.SerializationVisibility.Element ),
		TypeConverter( typeof( ElementPositionConverter ) ),
		DefaultValue( typeof( ElementPosition ), "Auto" )
		]
		public ElementPosition Position
		{
			get
			{
				// While saving, a new object is always returned. An automatic position is written
				// as a bare Auto position with no coordinates.
				if( this.GetChartUI() != null && this.GetChartUI().ChartObj != null && this.GetChartUI().Chart.serializationState == SerializationStatus.Saving )
				{
					if( this._position.Auto == true )
					{
						return new ElementPosition(); // Auto
					}
					ElementPosition position = new ElementPosition();
					position.Auto = true;
					position.SetPosition( this._position.X, this._position.Y, this._position.Width, this._position.Height );
					return position;
				}
				return this._position;
			}
			set
			{
				this._position = value;
				this._position.ValuesReferenced = true;
				if( this.GetChartUI() != null )
				{
					this._position.common = this.GetChartUI().Chart.Common;
				}
				this.MarkDirty();
			}
		}

		/// <summary>
		/// Toolbar border skin style.
		/// </summary>
		[
		Category( "Appearance" ),
		Bindable( true ),
		Description( "Toolbar border skin style." ),
		NotifyParentProperty( true ),
		PersistenceMode( PersistenceMode.InnerProperty ),
		TypeConverter( typeof( BorderSkinConverter ) )
		]
		public BorderSkinAttributes BorderSkin
		{
			get
			{
				return this._borderSkin;
			}
			set
			{
				this._borderSkin = value;
				this._borderSkin._parent = this;
				this.MarkDirty( );
			}
		}

		/// <summary>
		/// Gets or sets toolbar background color.
		/// </summary>
		[
		Bindable( true ),
		Category( "Appearance" ),		
		Description( "Gets or sets toolbar background color." ),
		DefaultValue( typeof(Color), "" ),
		NotifyParentProperty( true )
		]
		public Color BackColor
		{
			get
			{
				return this._backColor;
			}
			set
			{
				this._backColor = value;
				this.MarkDirty();
			}
		}

		/// <summary>
		/// Gets or sets toolbar border color.
		/// </summary>
		[
		Bindable( true ),
		Category( "Appearance" ),
		DefaultValue( typeof(Color), "Black" ),
		Description( "Gets or sets toolbar border color." ),
		NotifyParentProperty( true )
		]
		public Color BorderColor
		{
			get
			{
				return this._borderColor;
			}
			set
			{
				this._borderColor = value;
				this.MarkDirty();
			}
		}

		/// <summary>
		/// Gets or sets toolbar border width.
		/// </summary>
		[
		Bindable( true ),
		Category( "Appearance" ),
		DefaultValue( 1 ),
		Description( "Gets or sets toolbar border width." ),
		NotifyParentProperty( true )
		]
		public int BorderWidth
		{
			get
			{
				return this._borderWidth;
			}
			set
			{
				// Zero is allowed and only negative widths are rejected.
				if( value < 0 )
				{
					throw( new ArgumentOutOfRangeException( "value", SR.ExceptionToolbarBorderWidthIsNotPositive ));
				}
				this._borderWidth = value;
				this.MarkDirty();
			}
		}

		/// <summary>
		/// Gets or sets toolbar border style.
		/// </summary>
		[
		Bindable( true ),
		Category( "Appearance" ),
		Description( "Gets or sets toolbar border style." ),
		DefaultValue( ChartDashStyle.Solid ),
		NotifyParentProperty( true )
		]
		public ChartDashStyle BorderStyle
		{
			get
			{
				return this._borderStyle;
			}
			set
			{
				this._borderStyle = value;
				this.MarkDirty();
			}
		}

		/// <summary>
		/// Gets or sets toolbar shadow color.
		/// </summary>
		[
		Bindable( true ),
		Category( "Appearance" ),
		DefaultValue( typeof(Color), "128,0,0,0" ),
		Description( "Gets or sets toolbar shadow color." ),
		NotifyParentProperty( true )
		]
		public Color ShadowColor
		{
			get
			{
				return this._shadowColor;
			}
			set
			{
				this._shadowColor = value;
				this.MarkDirty();
			}
		}

		/// <summary>
		/// Gets or sets toolbar shadow offset.
		/// </summary>
		[
		Bindable( true ),
		Category( "Appearance" ),
		DefaultValue( 0 ),
		Description( "Gets or sets toolbar shadow offset." ),
		NotifyParentProperty( true )
		]
		public int ShadowOffset
		{
			get
			{
				return this._shadowOffset;
			}
			set
			{
				this._shadowOffset = value;
				this.MarkDirty();
			}
		}

		/// <summary>
		/// Toolbar items collection.
		/// </summary>
		[
		Editor( typeof( CommandCollectionEditor ), typeof( System.Drawing.Design.UITypeEditor ) ),
		PersistenceMode( PersistenceMode.InnerProperty ),
		Description( "Toolbar items collection." ),
		ParenthesizePropertyName( true ),
		NotifyParentProperty( true ),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Content )
		]
		public CommandUIItemCollection Items
		{
			get
			{
				if( this.GetChartUI() != null &&
					this.GetChartUI().isReady &&
					this.GetChartUI().ChartObj != null &&
					this.GetChartUI().Chart.IsSerializing &&
					!_items.AllowSerialization )
				{
					// While the chart serializes, generated default items are hidden behind an
					// empty collection, so they are not written out.
					return new CommandUIItemCollection( null );
				}
				return this._items;
			}
		}

		/// <summary>
		/// Gets or sets the toolbar docking position.
		/// </summary>
		[
		Category( "Position" ),
		Description( "Gets or sets the toolbar docking position." ),		
		NotifyParentProperty( true ),
		DefaultValue( ToolbarDocking.Top ),
		RefreshProperties( RefreshProperties.Repaint )
		]
		public ToolbarDocking Docking
		{
			get
			{
				return this._docking;
			}
			set
			{
				this._docking = value;
				this.MarkDirty();
			}
		}

		/// <summary>
		/// Gets toolbar placement relative to the chart.
		/// </summary>
		[
		Category( "Position" ),
		Description( "Gets or sets toolbar placement relative to the chart." ),
		NotifyParentProperty( true ),
		DefaultValue( ToolbarPlacement.InsideChart ),
		RefreshProperties( RefreshProperties.Repaint )
		]
		public ToolbarPlacement Placement
		{
			get
			{
				return this._placement;
			}
			set
			{
				this._placement = value;
				this.MarkDirty();
			}
		}

		/// <summary>
		/// Gets or sets a flag that indicates if the toolbar is allowed to be moved with the mouse.
		/// </summary>
		[
		Category( "Misc" ),
		Description( "Gets or sets a flag that indicates if the toolbar is allowed to be moved with the mouse." ),
		NotifyParentProperty( true ),
		DefaultValue( true )
		]
		public bool AllowMouseMoving
		{
			get
			{
				return this._allowMouseMoving;
			}
			set
			{
				this._allowMouseMoving = value;
				this.MarkDirty();
			}
		}

		/// <summary>
		/// Returns the chart UI object if it was set on the chart.
		/// </summary>
		internal ChartUI GetChartUI()
		{
			// Returns null until a chart is assigned.
			if( ((IChartElement)this).Chart != null )
			{
				return this._parent as ChartUI;
			}
			return null;
		}

		#endregion

		#region Property Implementation

		/// <summary>
		/// Gets parent's element if available.
		/// </summary>
		IChartElement IChartElement.Parent
		{
			get
			{
				return this._parent;
			}
			set
			{
				this._parent = value;
			}
		}

		/// <summary>
		/// Parent chart object
		/// </summary>
		ChartPicture IChartElement.Chart
		{
			get
			{
				return this._chart;
			}
			set
			{
				// Re-initializes only when the chart reference really changes. Setting the same
				// chart again does nothing.
				if( (object)this._chart != (object)value )
				{
					this._chart = value;
					if(this._chart != null)
					{
						// Reset toolbar internal coordinates
						InitializeFromChart();
					}
					// pass it on to the command items
					((IChartElement)this._items).Chart = value;
				}
			}
		}
		#endregion

		#region Serialization methods

		/// <summary>
		/// Gets if the toolbar items should be serialized.
		/// </summary>
		/// <returns>True if the items are serialized.</returns>
		[
		EditorBrowsable( EditorBrowsableState.Never ),
		Browsable( false )
		]
		public bool ShouldSerializeItems()
		{
			return this._items.AllowSerialization;
		}

		/// <summary>
		/// Resets the toolbar items to the default commands.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never ), Browsable( false )]
		public void ResetItems()
		{
			if( this.GetChartUI() != null &&
				this.GetChartUI().isReady == false )
			{
				this._items.Clear();
			}
			else if( this._items.AllowSerialization == true )
			{
				this._items.Clear();
				foreach( ChartCommandType type in DefaultCommands )
				{
					this._items.Add(
						new CommandUIItem( type.ToString(), "" ) );
				}
				// Marks the restored defaults as generated, so they are not serialized. Items
				// already marked as not serializable are left as they are.
				this._items.AllowSerialization = false;

			}
		}

		#endregion

		#region Helper methods
		
		/// <summary>
		/// Initializes the toolbar from the chart.
		/// </summary>
		internal void InitializeFromChart()
		{
			// Expects the chart UI to be set, because it is dereferenced without a check.
			this._position.common = this.GetChartUI().Chart.Common;

			// Set border skin attributes
			this._borderSkin.commonObj = this.GetChartUI().ChartObj;

			// Add default command items
			if( this._items.Count == 0 )
			{
				foreach( ChartCommandType type in DefaultCommands )
				{
					this._items.Add(
						new CommandUIItem( type.ToString(), "" ) );
				}
				// Defaults are added only to an empty collection and flagged as generated. Items
				// the user supplied are never replaced here.
				this._items.AllowSerialization = false;
			
			}
		}

		internal void FlushPending()
		{
		}	
		
		internal void ResetPending()
		{
		}
		
		/// <summary>
		/// Handles a command message and forwards it to the toolbar items.
		/// </summary>
		internal void HandleCommandMessage( CommandMessage message, object sender, object arguments )
		{
			switch( message )
			{
				// Adds the defaults when initialization finished with no items declared.
				case CommandMessage.EndInit:
					// add default command items
					if( this._items.Count == 0 )
					{
						foreach( ChartCommandType type in DefaultCommands )
						{
							this._items.Add(
								new CommandUIItem( type.ToString(), "" ) );
						}
						this._items.AllowSerialization = false;
			
					}
					break;
				case CommandMessage.BeginInit:
					break;
			}

			// forward it to all the command elements
			this._items.OnCommandMessage( message, sender, arguments );
		}

		/// <summary>
		/// Flag used to mark toolbar as dirty.
		/// </summary>
		internal void MarkDirty()
		{
			// Changes made while the serialization reset flag is set are not recorded as dirty.
			// This keeps resets from forcing a full callback re-render.
			if( !this._serializeResetFlag )
			{
				this._attrChanged = true;
				if(this.GetChartUI() != null)
                    this.GetChartUI().RegisterDesignerControls();
			}
		}

		/// <summary>
		/// Determines if toolbars should be visible
		/// </summary>
		/// <returns></returns>
		private bool AreToolbarsVisible()
		{
			if( this.GetChartUI() == null || this.GetChartUI().ChartObj == null )
			{
				return false;
			}

			// Design mode shows the toolbar whenever it is enabled. Print and print preview hide
			// it.
			if( this.GetChartUI().ChartObj.IsDesignMode() == true )
			{
				return this.Enabled;
			}

			if( this.GetChartUI().Chart.IsInPrintPreviewMode == true ||
				this.GetChartUI().Chart.IsInPrintMode == true )
			{
				return false;
			}

			return this.Enabled;
		}

		/// <summary>
		/// Calculate toolbar position in client coordinates (pexels).
		/// </summary>
		internal Rectangle ComputeBounds()
		{
			if( this.GetChartUI() != null && this.GetChartUI().ChartObj != null )
			{
				RectangleF rect = this.Position.ToRectangleF();
				RectangleF itemSpacing = GetSkinMargins( this.GetChartUI().Chart.Graph );
				// The border inset applies only with no skin, an automatic position and placement
				// outside the chart. It matches the extra height that GetHeight reserves for the
				// same case.
				if( this.BorderSkin.SkinStyle == BorderSkinStyle.None &&
					this.Position.Auto && 
					this.Placement == ToolbarPlacement.OutsideChart  )
				{
					// leave some space for toolbar border
					RectangleF borderWidth = GetToolbarBorderWidth();
					rect.X += borderWidth.X;
					rect.Width -= borderWidth.X + borderWidth.Width;
					rect.Y += borderWidth.Y;
					rect.Height -= borderWidth.Y + borderWidth.Height;
				}

				//*** Toolbar height ***
				// Toolbar has fixed height for now
				float maxToolbarHeight = 2200f / (this.GetChartUI().Chart.Height - 1);

				// Make sure toolbar is tall enough
				float itemsHeight = maxToolbarHeight + itemSpacing.Y + itemSpacing.Height;
				// The toolbar must hold one row of buttons plus the top and bottom margins before
				// those margins are taken off.
				if( rect.Height < itemsHeight )
				{
					rect.Height = itemsHeight;
				}

				// Add space around command items
				rect.X += itemSpacing.X;
				rect.Width -= itemSpacing.X + itemSpacing.Width;
				rect.Y += itemSpacing.Y;
				rect.Height -= itemSpacing.Y + itemSpacing.Height;
				
				// Make sure toolbar is not too tall
				if( rect.Height > maxToolbarHeight )
				{
					rect.Y += (rect.Height - maxToolbarHeight)/2;
					rect.Height = maxToolbarHeight;
				}
				
				//*** Toolbar width ***
				// Toolbar has fixed width
				if( this.Position.Width <= 0 )
				{
					rect.Width = 1000f/(this.GetChartUI().Chart.Width - 1);

					// Make sure toolbar is not too wide
					float itemSpace = 2f * itemSpacing.Width;
					// Clamps the width so the right edge stays two right margins inside the chart.
					if( rect.X + rect.Width > 100 - itemSpace)
					{
						rect.Width = 100 - itemSpace - rect.X;
					}
				}

				//*** Convert relative chart toolbar position to client coordinates
				Point toolbarLocationPx = Point.Empty;
				// Converts percent to pixels using width minus one. For example, X = 50% on a
				// chart 401 px wide gives 200 px.
				toolbarLocationPx.X = (int)Math.Round( rect.X * (this.GetChartUI().Chart.Width - 1f) / 100f );
				toolbarLocationPx.Y = (int)Math.Round( rect.Y * (this.GetChartUI().Chart.Height - 1f) / 100f );
				Size toolbarSizePx = Size.Empty;
				toolbarSizePx.Width = (int)Math.Round( rect.Width * (this.GetChartUI().Chart.Width - 1f) / 100f);
				toolbarSizePx.Height = (int)Math.Round( rect.Height * (this.GetChartUI().Chart.Height - 1f) / 100f);

				// Round up the width by one pixel
				toolbarSizePx.Width += 1;

				return new Rectangle( toolbarLocationPx, toolbarSizePx );

			}
			// An empty rectangle is returned when no chart is attached yet.
			return Rectangle.Empty;
		}

		/// <summary>
		/// Get toolbar height in percentage (0..100)
		/// </summary>
		/// <returns>Toolbar height</returns>
		internal float GetHeight( ChartGraphics graph )
		{
			if( AreToolbarsVisible() == false )
			{
				return 0;
			}
			// Toolbar has fixed height for now
			float height = 22;

			// Convert height to relative coordinates (percent)
			height = height * 100 / (this.GetChartUI().Chart.Height - 1);

			// Add space occupied by command spacing
			RectangleF borderWidth = GetSkinMargins( graph );
			height += borderWidth.Y + borderWidth.Height;

			if( this.BorderSkin.SkinStyle == BorderSkinStyle.None &&
				this.Position.Auto && 
				this.Placement == ToolbarPlacement.OutsideChart  )
			{
				// leave some space for toolbar border
				RectangleF toolbarBorderWidth = GetToolbarBorderWidth();
				height += toolbarBorderWidth.Y + toolbarBorderWidth.Height;
			}

			return height;
		}

		/// <summary>
		/// Reserves the space for the toolbar in the chart elements rectangle.
		/// </summary>
		/// <param name="outsideChart">True if the elements outside of the chart are positioned.</param>
		/// <param name="graph">Chart graphics reference.</param>
		/// <param name="elementsRect">Rectangle of the chart elements.</param>
		internal virtual void AdjustAreasPosition( bool outsideChart, ChartGraphics graph, ref RectangleF elementsRect )
		{
            // Only an enabled toolbar with an automatic position takes space. A manual position is
            // left as set.
            if (!Enabled)
                return;
            if (this.Position.Auto == false)
                return;
            // Space is reserved only in the pass that matches the placement, so the toolbar is
            // counted once.
            if (
                (Placement == ToolbarPlacement.OutsideChart && outsideChart)
                ||
                (Placement == ToolbarPlacement.InsideChart && !outsideChart)
               )
            {
                float height = GetHeight( graph );
                if( this.Docking == ToolbarDocking.Top )
                {
                    this.Position.SetPosition( elementsRect.X, elementsRect.Y, elementsRect.Width, height );
                }
                else
                {
                    this.Position.SetPosition( elementsRect.X, elementsRect.Bottom - height, elementsRect.Width, height );
                }
                // Both dockings shrink the area. Top docking also moves it down, while bottom
                // docking takes the space from the lower edge.
                elementsRect.Height -= height;
                if( this.Docking == ToolbarDocking.Top )
                {
                    elementsRect.Y += height;
                }
            }
        }

		#region Drawing


		/// <summary>
		/// Calculate command button spacing
		/// </summary>
		/// <param name="graph">Chart graphics reference.</param>
		/// <returns>Spacing around command item in following order: left, top, right, bottom</returns>
		internal RectangleF GetSkinMargins( ChartGraphics graph )
		{
			// Leave some space for the border
			RectangleF rect = GetToolbarBorderWidth();

			//*** Add space required by the skin
			if( this.BorderSkin.SkinStyle != BorderSkinStyle.None )
			{
				// Use outside frame skin to calculate minimal toolbar required space
				BorderPainter skin = this.GetChartUI().Chart.Common.ContentFactory.GetSkin( this.BorderSkin.SkinStyle.ToString( CultureInfo.InvariantCulture ));
				if(skin != null)
				{
					// The skin is measured by fitting it into a 0..100 rectangle. Its inset on
					// each side becomes the margin.
					RectangleF skinContent = new RectangleF(0f, 0f, 100f, 100f);
					skin.AdjustAreasPosition( graph, ref skinContent );
					rect.X = skinContent.X;
					rect.Y = skinContent.Y;
					rect.Width = 100f - skinContent.Right;
					rect.Height = 100f - skinContent.Bottom;
					// Per-style factors scale the measured skin inset. Raised leaves the bottom
					// unscaled.
					if( this.BorderSkin.SkinStyle == BorderSkinStyle.Emboss )
					{
						rect.X = rect.X * 2f;
						rect.Width = rect.Width * 2f;
						rect.Y = rect.Y * 1.2f;
						rect.Height = rect.Height * 1.2f;
					}
					else if( this.BorderSkin.SkinStyle == BorderSkinStyle.Raised )
					{
						rect.Y = rect.Y * 0.5f;
						rect.X = rect.X * 2f;
						rect.Width = rect.Width * 2f;
					}
					else if( this.BorderSkin.SkinStyle == BorderSkinStyle.Sunken )
					{
						rect.X = rect.X * 2f;
						rect.Width = rect.Width * 2f;
						rect.Y = rect.Y * 0.7f;
						rect.Height = rect.Height * 0.8f;
					}
					else if( this.BorderSkin.SkinStyle == BorderSkinStyle.FrameTitle5 )
					{
						rect.X = rect.X * 1.6f;
						rect.Width = rect.Width * 1.6f;
						rect.Y = rect.Y * 0.9f;
						rect.Height = rect.Height * 0.9f;
					}
					else if( this.BorderSkin.SkinStyle == BorderSkinStyle.FrameThin5 )
					{
						rect.X = rect.X * 1.6f;
						rect.Width = rect.Width * 1.6f;
						rect.Y = rect.Y * 0.9f;
						rect.Height = rect.Height * 0.9f;
					}
					else
					{
						rect.X = rect.X * 1.2f;
						rect.Width = rect.Width * 1.2f;
						rect.Y = rect.Y * 0.9f;
						rect.Height = rect.Height * 0.9f;
					}
				}
			}

			//*** Add space required by the mouse pan cursor
			if( AllowMouseMoving == true )
			{
				// Calculate toolbar mouse panning width
				SizeF panningCursorSize = new SizeF(_spacing, _spacing);
				panningCursorSize = graph.GetRelativeSize( panningCursorSize );
				rect.X += panningCursorSize.Width;
			}

			return rect;
		}

		/// <summary>
		/// Returns toolbar borders width in percent
		/// </summary>
		/// <returns>Width in percent.</returns>
		private RectangleF GetToolbarBorderWidth()
		{
			// The border needs 4 px on the left and right and 1 px on the top and bottom, plus
			// half the border width. With a border of 1 on a chart 301 wide, this is 4.5 px, or
			// 1.5%.
			RectangleF rect = new RectangleF(
									4f + (float)BorderWidth/2f, 
									1f + (float)BorderWidth/2f, 
									4f + (float)BorderWidth/2f, 
									1f + (float)BorderWidth/2f );

			rect.X = rect.X * 100 / (this.GetChartUI().Chart.Width - 1f);
			rect.Width = rect.Width * 100 / (this.GetChartUI().Chart.Width - 1f);
			rect.Y = rect.Y * 100 / (this.GetChartUI().Chart.Height - 1f);
			rect.Height = rect.Height * 100 / (this.GetChartUI().Chart.Height - 1f);

			return rect;
		}

		/// <summary>
		/// Paints toolbar image.
		/// </summary>
		/// <param name="graph">Graphics reference.</param>
		/// <param name="drawToolbarBase">Draw toolbar border and background</param>
		internal void ReservePaint( ChartGraphics graph, bool drawToolbarBase )
		{
		}

		#endregion


		#region Callback Methods (UAB)

		internal void TakeItemSnapshot()
		{
			this._cachedCommandItems.Clear();

			foreach (CommandUIItem item in this.Items)
			{
				// Only items with a command are cached. Items without one are skipped.
				if (item.Command != null)
				{
					this._cachedCommandItems.Add(new ItemState(item));
				}
			}

			// A new snapshot is the baseline for change detection, so the attribute-changed flag
			// is cleared with it.
			this._attrChanged = false;
		}

		internal bool HasItemChanges(ref bool hadCallbackRegion)
		{
			// check for toolbar attributes changed
			hadCallbackRegion = this._attrChanged;
			if(!hadCallbackRegion)
			{
				// check commamnd items
				int index = 0;
				foreach (CommandUIItem item in this.Items)
				{
					Command command = item.Command;
					if (command != null)
					{
						if (index < this._cachedCommandItems.Count)
						{
							ItemState cachedInfo = (ItemState)this._cachedCommandItems[index];
							if (cachedInfo.command == command)
							{
								cachedInfo.CaptureState();
							}
							else
							{
								hadCallbackRegion = true;
								break;
							}
						}
						else
						{
							hadCallbackRegion = true;
							break;
						}
					}
					index++;
				}

				if(!hadCallbackRegion)
				{
					// check for changed commands
					foreach (ItemState inforItem in this._cachedCommandItems)
					{
						if (inforItem.HasChanged())
						{
							// Any changed item makes this return true, whatever the property
							// comparison gives. The out flag only reports attribute, order or
							// count changes.
							hadCallbackRegion = hadCallbackRegion || inforItem.ComparePropertyValues();
							return true;
						}
					}
				}
			}

			return hadCallbackRegion;
		}

		/// <summary>
		/// Adds callback output for toolbar and commands
		/// </summary>
		/// <param name="stylesIDS"></param>
		internal void SendCallbackUpdates(string[] stylesIDS)
		{
			int index = 0;
			bool hadCallbackRegion = this._attrChanged;

			if (!hadCallbackRegion)
			{
				foreach (CommandUIItem item in this.Items)
				{
					Command command = item.Command;
					if (command != null)
					{
						if (index < this._cachedCommandItems.Count)
						{
							// Cached entries are matched to items by position. A different command
							// at the same slot, or more command items than were cached, forces a
							// full re-render instead of a class-name update.
							ItemState cachedInfo = (ItemState)this._cachedCommandItems[index];
							if (cachedInfo.command == command)
							{
								// CaptureState must run before ComparePropertyValues or
								// HasChanged. Until it runs, the current values and flags are
								// still empty.
								cachedInfo.CaptureState();
								if (cachedInfo.ComparePropertyValues())
								{
									hadCallbackRegion = true;
									break;
								}
							}
							else
							{
								hadCallbackRegion = true;
								break;
							}
						}
						else
						{
							hadCallbackRegion = true;
							break;
						}
					}
					index++;
				}
			}

			Chart chart = this.GetChartUI().ChartObj;
			ChartToolbar toolbar = ChartToolbar.Create(chart);
			// A structural or attribute change re-renders the whole toolbar markup. Otherwise only
			// the changed buttons are restyled by client script.
			if (hadCallbackRegion)
			{
				if (Enabled)
				{
					using (StringHtmlWriter writer = new StringHtmlWriter())
					{
						// Chart areas are rendered before the bounds are refreshed, so the toolbar
						// markup follows the layout of this render.
						ChartRenderingHelper.RenderChartAreas(chart, true);
						toolbar.Attributes[HtmlTextWriterAttribute.Id.ToString()] = toolbar.ID;
						toolbar.RefreshBounds();
						toolbar.RenderControl(writer);
						chart.CallbackManager.AddCallbackOutput(toolbar.ClientID, writer.ToString());
					}
				}

				System.Collections.Generic.List<ChartToolbar> toolbars = chart.CallbackManager.GetToolbars();
				foreach (ChartToolbar tb in toolbars)
				{
					using (StringHtmlWriter writer = new StringHtmlWriter())
					{
						tb.Attributes[HtmlTextWriterAttribute.Id.ToString()] = toolbar.ID;
						tb.RenderControl(writer);
						chart.CallbackManager.AddCallbackOutput(tb.ClientID, writer.ToString());
						// The id attribute is only needed while rendering, so it is taken off the
						// shared toolbar instances again.
						tb.Attributes.Remove(HtmlTextWriterAttribute.Id.ToString());
					}
				}
			}
			else
			{
				StringBuilder sb = new StringBuilder();
				foreach (ItemState inforItem in this._cachedCommandItems)
				{
					string commandPostBack;
					if (inforItem.command.SubCommands.Count > 0)
					{
						commandPostBack = toolbar.GetDropDownCallback(toolbar.CreateCommandStub(inforItem.command.Name, inforItem.commandItem.Parameters, true, Point.Empty));
					}
					else
					{
						commandPostBack = toolbar.GetPostBackEventReference(toolbar.CreateCommandStub(inforItem.command.Name, inforItem.commandItem.Parameters, false, Point.Empty));
					}
					// Single quotes in the postback reference are escaped before it goes into the
					// client script.
					commandPostBack = commandPostBack.Replace("\'", "\\\'");
					if (inforItem.HasChanged())
					{
						// Button elements are found by the chart client id, an underscore and
						// the command name, as the toolbar renders them, and get the click script
						// of their current state. The first class reflects the toggled state and
						// the second the enabled state.
						sb.AppendFormat(CultureInfo.InvariantCulture,
							"var button = $get('{0}');if(button != null){{button.className = '{1} {2}';button.setAttribute('onclick', '{3}');}}",
							chart.ClientID + "_" + inforItem.command.Name,
							inforItem.isToggled ? DCU.Cursors.Enabled : DCU.Cursors.Disabled,
							inforItem.isEnabled ? DCU.Cursors.Enabled : DCU.Cursors.Disabled,
							commandPostBack, toolbar.ClientID);
						// The same button update is repeated for each style id, with that id as
						// the prefix and as the call target.
						foreach (string styleID in stylesIDS)
						{
							sb.AppendFormat(CultureInfo.InvariantCulture,
							"var button = $get('{0}');if(button != null){{button.className = '{1} {2}';button.setAttribute('onclick', '{3}');}}",
							styleID + "_" + inforItem.command.Name,
							inforItem.isToggled ? DCU.Cursors.Enabled : DCU.Cursors.Disabled,
							inforItem.isEnabled ? DCU.Cursors.Enabled : DCU.Cursors.Disabled,
							commandPostBack, styleID);
						}
					}
				}
				// No script is sent when no button changed.
				if (sb.Length > 0)
				{
					chart.CallbackManager.ExecuteClientScript(sb.ToString());
				}
			}
		}

		private class ItemState
		{
			public Command command;
			public CommandUIItem commandItem;
			public bool wasEnabled;
			public bool wasToggled;
			public bool isEnabled;
			public bool isToggled;
			public ListDictionary initialState = new ListDictionary();
			public ListDictionary currentState = new ListDictionary();

			public ItemState(CommandUIItem cmdUI)
			{
				// The command must not be null. TakeItemSnapshot only passes items that have one.
				this.command = cmdUI.Command;
				this.commandItem = cmdUI;
				this.wasEnabled = this.command.IsEnabled(null, this.commandItem.Parameters);
				this.wasToggled = this.command.IsToggled(null, this.commandItem.Parameters);
				// Keys are the hash codes of the property names. Both dictionaries use the same
				// three keys, so lookups in ComparePropertyValues line up.
				this.initialState.Add("Text".GetHashCode(), this.command.Text);
				this.initialState.Add("Description".GetHashCode(), this.command.Description);
				this.initialState.Add("Image".GetHashCode(), this.command.Image);
			}

			public void CaptureState()
			{
				this.isEnabled = this.command.IsEnabled(null, this.commandItem.Parameters);
				this.isToggled = this.command.IsToggled(null, this.commandItem.Parameters);
				// Add throws on a key that is already present, so this expects one capture per
				// snapshot. A new snapshot from TakeItemSnapshot creates fresh dictionaries.
				this.currentState.Add("Text".GetHashCode(), this.command.Text);
				this.currentState.Add("Description".GetHashCode(), this.command.Description);
				this.currentState.Add("Image".GetHashCode(), this.command.Image);
			}

			public bool ComparePropertyValues()
			{
				foreach (int attributeName in this.initialState.Keys)
				{
					if (this.initialState[attributeName] is string)
					{
						if (string.Compare((string)this.initialState[attributeName], (string)this.currentState[attributeName]) != 0)
						{
							return true;
						}
					}
					else
					{
						// Values that are not strings, such as the image, are compared as object
						// references. An equal but distinct object therefore counts as a change.
						if (initialState[attributeName] != currentState[attributeName])
						{
							return true;
						}
					}
				}
				return false;
			}

			public bool HasChanged()
			{
				// A button counts as changed if its enabled or toggled state flipped, or if its
				// text, description or image differ from the snapshot.
				return this.wasEnabled != this.isEnabled ||
					this.wasToggled != this.isToggled ||
					this.ComparePropertyValues();
			}
		}

		#endregion

		#endregion
		
		#region Static member

		/// <summary>
		/// Default toolbar commands
		/// </summary>
		static internal ChartCommandType[] DefaultCommands = new ChartCommandType[]
		{
			ChartCommandType.SaveImage,
			ChartCommandType.Copy,
			ChartCommandType.Print,
			ChartCommandType.PrintPreview,
			ChartCommandType.Separator,
			ChartCommandType.SelectChartGroup,
			ChartCommandType.SelectPaletteGroup,
			ChartCommandType.ToggleLegend,
			ChartCommandType.Toggle3D,
			ChartCommandType.Separator,
			ChartCommandType.Properties
		};

		#endregion
	}
}
