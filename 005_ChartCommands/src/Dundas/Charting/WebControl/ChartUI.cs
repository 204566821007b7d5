using System;
using System.Resources;
using System.Web.UI;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Data;
using System.Security;
using System.Reflection;
using ChartCommands;
using DES = System.ComponentModel.Design.Serialization;

namespace Dundas.Charting.WebControl
{
	/// <summary>
	/// Chart UI provides access to the charting user interface (i.e. toolbar,
	/// dialogs, commands etc...) that does not appear on the Chart.
	/// </summary>
	public class ChartUI : IChartElement, IDisposable
	{
		#region Statics and Constructor

		private IContainer components = new Container();
		private ChartPicture _chart;
		private ChartImage _chartImage = null;
		private ChartCommands.DefaultCommands _defaultCommands;

		/// <summary>
		/// The resource base name is the namespace plus a suffix from StringDecoder. Strings are
		/// loaded from the executing assembly.
		/// </summary>
		static internal ResourceManager StringRes = new ResourceManager(typeof(ChartUI).Namespace + StringDecoder.Decode("ᒗᒼᓘᓞᓛᓌᓎᒬᓘᓍᓎᒗᒬᓘᓖᓖᓊᓗᓍᓜᒗᒼᓝᓛᓒᓗᓐᓜ"),  System.Reflection.Assembly.GetExecutingAssembly());

		internal CommandCollection commandCollection;
		private ContextMenuAttributes cmenu;
		private ToolbarAttributes toolbar;
		internal SeriesFormulaRegistry SeriesFormulaRegistry;
		/// <summary>
		/// Chart UI.
		/// </summary>
		public ChartUI() : base()
		{
			// Create Commmands and attach handlers
			commandCollection = new CommandCollection(this);
			// Default commands exist before the toolbar and context menu are built.
			commandCollection.AddDefaultCommands();

			cmenu = new ContextMenuAttributes((IChartElement)this);
			toolbar = new ToolbarAttributes((IChartElement)this);
			SeriesFormulaRegistry = new SeriesFormulaRegistry(this);

			_localization = new Dundas.Charting.WebControl.SourceCode.Ajax.LocalizationManager();
		}

		/// <summary>
		/// Chart UI.
		/// </summary>
		/// <param name="chartPicture">Chart image.</param>
		internal ChartUI(ChartPicture chartPicture) : this()
		{
			// AttachChartPicture uses the LocalizationManager made by this(), so it must run after
			// the chained constructor. The next line then replaces that manager with one bound to
			// the chart.
			this.AttachChartPicture(chartPicture);
			_localization = new Dundas.Charting.WebControl.SourceCode.Ajax.LocalizationManager((Chart)chartPicture.GetService(typeof(Chart)));
		}

		#endregion

		#region Properties

		/// <summary>
		/// Chart Context Menu.
		/// </summary>
		[
		Description("Chart context menu object."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(BorderSkinConverter)),
		PersistenceMode(PersistenceMode.InnerProperty),
		NotifyParentProperty(true)
		] 
		public ContextMenuAttributes ContextMenu
		{
			get 
			{ 
				return this.cmenu; 
			}
			set
			{
				// A null assignment is ignored and the current menu is kept. A new menu is
				// re-parented to this object and the current chart.
				if(value != null)
				{
					cmenu = value;
					((IChartElement)cmenu).Parent = this;
					((IChartElement)cmenu).Chart = this.Chart;
				}
			}
		}

		/// <summary> 
		/// The chart toolbar display settings.
		/// </summary>
		[
		Description("Toolbar properties."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(BorderSkinConverter)),
		PersistenceMode(PersistenceMode.InnerProperty),
		NotifyParentProperty(true)
		] 
		public ToolbarAttributes Toolbar
		{
			get 
			{ 
				return this.toolbar; 
			}
			set
			{
				// A null assignment is ignored. A new toolbar takes this object as parent and the
				// current chart.
				if(value != null)
				{
					toolbar = value;
					((IChartElement)toolbar).Parent = this;
					((IChartElement)toolbar).Chart = this.Chart;
				}
			}
		}

		/// <summary> 
		/// Chart commands accessible by the UI.
		/// </summary>
		[ 
		Description("Collection with Commands."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Editor(typeof(CommandCollectionEditor), typeof(System.Drawing.Design.UITypeEditor)),
		PersistenceMode(PersistenceMode.InnerProperty),
		NotifyParentProperty(true)] 
		public CommandCollection Commands
		{
            get
            {
                // In design mode, once loading has finished, the designer gets a new collection
                // holding the default commands plus only the visible commands. Edits to that copy
                // do not reach commandCollection. While loading, the live collection is returned.
                if (this.isReady && this.Chart != null && this.Chart.DesignMode)  
                {
                    CommandCollection collection = new CommandCollection(null);
                    collection.AddDefaultCommands();
                    foreach (Command command in this.commandCollection)
                    {
                        if (command.Visible)
                        {
                            collection.Add(command);
                        }
                    }
                    return collection;
                }
                else
                {
                    return this.commandCollection;
                }
            }
		}

		/// <summary>
		/// Determines if the Commands collection should be serialized. 
		///   
		/// Implemented for Internal use.
		/// <para>Visual Studio and Web Forms serializers "look" for a
		/// method of the form ShouldSerialize[PropertyName] who will
		/// be called to determine if the PropertyName should be 
		/// serialized during Web Forms/VS Serialization.
		/// Not included in the API documentation.</para>
		/// </summary>
		/// <see>ResetCommands</see>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public bool ShouldSerializeCommands()
		{
			// Commands are persisted only when at least one differs from its default.
			return commandCollection.HasModifiedCommand();
		}

		/// <summary>
		/// Resets the Commands collection.  
		///   
		/// Implemented for Internal use.
		/// <para>Visual Studio and Web Forms serializers "look" for a
		/// method of the form Reset[PropertyName] who will
		/// be called to reset thePropertyName to its default value
		/// when they serialize  the control.
		/// Not included in the API documentation.</para>
		/// </summary>
		/// <see>ShouldSerializeCommands</see>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public void ResetCommands()
		{
			// Nothing is removed unless some command is modified, matching
			// ShouldSerializeCommands.
			if(this.ShouldSerializeCommands()) commandCollection.RemoveRemovableCommands();
		}

		/// <summary>
		/// Title of the Property Dialog.
		/// </summary>
		[
		Description("Title of Property Dialog."),
		Bindable(false),
		Browsable(true),
		DefaultValue("")] 
		public string PropertyDialogTitle
		{
			get { return dialogTitle; }
			set { dialogTitle = value; }
		}

		#endregion
				
		#region Properties (Internal)

		/// <summary>
		/// Gets the Chart Image object.
		/// </summary>
		internal ChartPicture Chart
		{
			get 
			{ 
				return _chart; 
			}
		}

		/// <summary>
		/// Sets the Chart Image object and passes it to the UI elements.
		/// </summary>
		/// <param name="chartPicture">Chart image.</param>
		internal void AttachChartPicture(ChartPicture chartPicture)
		{
			((IChartElement)this).Chart = chartPicture;
			// _localization must already exist here. The constructors create it before this call.
			_localization.SetOwnerChart(chartPicture.Service.Chart);
		}

		/// <summary>
		/// Chart service container.
		/// </summary>
		internal System.ComponentModel.Design.ServiceContainer Services
		{
			get { return this.Chart.ServiceContainer; }
		}

		/// <summary>
		/// Gets the Chart object.
		/// </summary>
		internal Chart ChartObj
		{
			get 
			{ 
				// Null when no chart is attached.
				if(this.Chart != null)
					return this.Chart.Service.Chart; 

				return null;
			}
		}

		/// <summary>
		/// Chart image.
		/// </summary>
		internal ChartImage Image
		{
			get
			{
				// Fetched once from the chart's services and cached. A chart must be attached on
				// first access.
				if(_chartImage == null)
					_chartImage = (ChartImage)Chart.GetService(typeof(ChartImage));
				return _chartImage;
			}
		}

		/// <summary>
		/// Default commands.
		/// </summary>
		internal ChartCommands.DefaultCommands DefaultCommands
		{
			get
			{
				return _defaultCommands;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns a string from a resource file
		/// uses String.Format to format char value to string.
		/// </summary>
		/// <param name="name">Name of the string to get from the resource file.</param>
		/// <param name="args">Arguments.</param>
		/// <returns></returns>
		static internal string GetFormattedString(string name, params object[] args)
		{
			string result = StringRes.GetString(name);
			// The resource name must exist: the looked-up text is used without a null check before
			// one token is replaced and string.Format runs.
			return string.Format(result.Replace(StringDecoder.Decode("ᓅᓗ"), StringDecoder.Decode("ᑳ")), args);
		}
		/// <summary>
		/// Returns a string from a resource file
		/// defauts to <c>string.Empty</c> on error.
		/// </summary>
		/// <param name="name">Name of the string to get from the resource file.</param>
		/// <returns></returns>
		static internal string GetString(string name)
		{
			// Any exception from the lookup, or a missing name, gives string.Empty.
			try
			{
				string result = StringRes.GetString(name);
				if(result != null) 
					return result;
			}
			catch
			{}
			return string.Empty;
		}

		/// <summary>
		/// Sends a command firing event to the chart.
		/// </summary>
		/// <param name="e">Command firing event arguments.</param>
		internal void RaiseCommandFiring(CommandFiringArgs e)
		{
			if (this.Chart != null)
				this.Chart.FireCommand(e);
		}

		/// <summary>
		/// Sends a command fired event to the chart.
		/// </summary>
		/// <param name="e">Command fired event arguments.</param>
		internal void RaiseCommandFired(CommandFiredArgs e)
		{
			if (this.Chart != null)
				this.Chart.FireCommand(e);
		}

		/// <summary>
		/// UI messages, sent to elements of the UI and collections.
		/// </summary>
		/// <param name="message">Message</param>
		/// <param name="sender">Sender</param>
		/// <param name="args">Arguments</param>
		internal void RouteCommandMessage(CommandMessage message, object sender, object args)
		{
			// send it to our collections/objects
			this.commandCollection.OnCommandMessage(message, sender, args);
			this.toolbar.HandleCommandMessage(message, sender, args);
			this.cmenu.OnCommandMessage(message, sender, args);
		}

		/// <summary>
		/// Sends chart properties to Chart Designer.
		/// </summary>
		internal void RegisterDesignerControls()
		{
			// Chart is read here before the null check below, so a chart must be attached.
			if(Chart.isChartDesignerAction)
			{
				try
				{
					if(this.Chart != null && !this.IsInitComplete())
					{
						Type designerType = typeof(Dundas.Charting.WebControl.Design.DundasChartDesigner);
						// The designer's non-public static field is read by reflection. A
						// SecurityException is ignored and this step is skipped.
						FieldInfo fieldInfo = designerType.GetField(StringDecoder.Decode("ᓌᓘᓗᓝᓛᓘᓕᒭᓎᓜᓒᓐᓗᓎᓛ"),BindingFlags.NonPublic|BindingFlags.Static);
						object chartLogic = fieldInfo.GetValue(null);
						if(chartLogic!=null)
						{
							Type propType = chartLogic.GetType();
							PropertyInfo setChartProp = propType.GetProperty(StringDecoder.Decode("ᒲᓜᒭᓒᓛᓝᓢ"));
							setChartProp.SetValue(chartLogic,true,null);
						}
					}
				}
				//This is beyond our control if this happens
				catch(SecurityException){}
			}
			// Marks the chart and every control in its callback list as changed in the designer.
			// This is done only for a sited chart that is outside loading and design mode.
			if(Chart.isChartDesignerAction  && this.Chart != null && !this.IsInitComplete() && this.ChartObj.Site!=null)
			{
				ChartRenderingHelper.MarkDesignerDirty(this.ChartObj);
				foreach(Control currentControl in ChartObj.CallbackManager.GetToolbars())
				{
					ChartRenderingHelper.MarkDesignerDirty(currentControl);
				}
			}
		}

		/// <summary>
		/// Called when Chart environment begins to load.
		/// </summary>
		internal void StartInitialization()
		{
			// The guard ensures BeginInit is routed once per loading pass; repeated calls while
			// loading do nothing.
			if(this.isReady)
			{
				this.isReady = false;
				RouteCommandMessage(CommandMessage.BeginInit, this, null);
			}
		}

		/// <summary>
		/// Called when Chart environment finishes loading.
		/// Loads toolbars and context menus.
		/// </summary>
		internal void EndInitialization()
		{
			// EndInit is routed only on the switch back to ready, so the toolbar and menu load
			// once per pass.
			if(!this.isReady)
			{
				this.isReady = true;
				RouteCommandMessage(CommandMessage.EndInit, this, null);
			}
		}

		/// <summary>
		/// Indicates if the Chart object is loading or running in Design Mode.
		/// </summary>
		/// <returns><b>True</b> if loading or running in the design tool.</returns>
		internal bool IsInitComplete()
		{
			// True while loading (isReady is false) or whenever the attached chart is in design
			// mode.
			return !this.isReady || (Chart != null && Chart.DesignMode);
		}

		/// <summary>
		/// Indicates if the Chart object is loading or running a designer action.
		/// </summary>
		/// <seealso cref="IsInitComplete"/>
		/// <returns></returns>
		internal bool CanRenderCharts()
		{
			// True while loading, or while the chart runs a designer action.
			return !this.isReady || (Chart != null && Chart.isChartDesignerAction);
		}

		/// <summary>
		/// Notifies the commands to do any updating they need to do.
		/// </summary>
		internal void UpdateCommandStates()
		{
			// Command updates are skipped in design mode. A chart must be attached, since Chart is
			// not null-checked.
			if(!Chart.DesignMode)
			{
				foreach(Command command in this.commandCollection)
				{
					command.RunUpdates();
				}
			}
		}
		#endregion

		#region IChartElement
		/// <summary>
		/// IChartElement property.
		/// </summary>
		IChartElement IChartElement.Parent
		{ 
			// ChartUI is a root element: it has no parent, and assignments are ignored.
			get {return null;}
			set {}
		}

		/// <summary>
		/// IChartElement property.
		/// </summary>
		ChartPicture IChartElement.Chart
		{ 
			get{return _chart;}
			// Keeps the command collection, toolbar and context menu on the same chart as this
			// object. Assigning null detaches them all.
			set
			{
				_chart = value;
				((IChartElement)commandCollection).Chart = value;
				((IChartElement)toolbar).Chart = value;
				((IChartElement)cmenu).Chart = value;
			} 
		}
		#endregion

		/// <summary>
		/// Releases all resources used by this <see cref="Dundas.Charting.WebControl.ChartUI"/>.
		/// </summary>
		public void Dispose() 
		{
			// The toolbar items are disposed on every call. Only OnDispose is guarded by the
			// disposed flag.
			foreach(CommandUIItem item in this.Toolbar.Items)
				item.Dispose();
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Indicates if this object has been disposed and destructed.
		/// </summary>
		protected internal bool disposed = false;

		/// <summary>
		/// Handles cleanup of the object.
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
					OnDispose();
			}
			// Set even when disposing is false, so a later Dispose(true) will not run OnDispose.
			disposed = true;
		}

		/// <summary>
		/// Override this to perform housekeeping on dispose.
		/// </summary>
		internal virtual void OnDispose()
		{
			components.Dispose();
		}

		/// <summary>
		/// string used by ui/commands for property dialog title
		/// </summary>
		internal string dialogTitle = "";

		/// <summary>
		/// Indicates if the Chart environment has finished loading.
		/// </summary>
		internal bool isReady = true;


		private System.Collections.Hashtable layoutCallbacks = new System.Collections.Hashtable();
		
		#region Localization

		private Dundas.Charting.WebControl.SourceCode.Ajax.LocalizationManager _localization;
		[Description("Localization manager.")]
		[TypeConverter(typeof(BorderSkinConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[NotifyParentProperty(true)]
		public Dundas.Charting.WebControl.SourceCode.Ajax.LocalizationManager LocalizationManager
		{
			get { return _localization; }
			set
			{
				_localization = value;
				// Both value and the attached chart must be non-null here.
				_localization.SetOwnerChart((Chart)_chart.GetService(typeof(Chart)));
			}
		}

		#endregion		
	}
}
