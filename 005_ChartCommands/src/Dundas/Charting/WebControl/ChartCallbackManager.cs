/*
 * Coordinates client callbacks for a chart web control. On a full page render it registers the
 * client scripts, builds two nested panels and writes the image, image map and two state fields.
 * On a callback, SetCommand splits the request into EventArguments and RenderCallbackContent sends
 * prefixed commands through a chain of TryHandle methods. It then builds one response string from
 * the new image, the toolbar and the queued _output entries. Handlers pass their decisions to
 * rendering through the shared flags _isContentUpdated and _forceSaveState. Chart state moves
 * between the session and the chart through SaveState, LoadState and the chart serializer, whose
 * settings are restored in finally blocks. The nested CallbackQuery parses a command argument into
 * a name, a context-menu flag, argument text and a point.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using ChartCommands;
using Dundas.Charting.WebControl.Ajax;

namespace Dundas.Charting.WebControl {
    /// <summary>
    /// Manages callback of the Chart control.
    /// </summary>
    public class ChartCallbackManager : IDisposable {
#region Private Fields

        /// <summary>
        /// Shared service container. The constructor registers this instance in it under its own
        /// type, which is what lets it reject a second manager for the same container, and
        /// GetService resolves the Chart from it.
        /// </summary>
        private ServiceContainer    _service;
        private Chart               _chart;

        /// <summary>
        /// Region tracker. Each image render starts tracking before drawing, stops it after the
        /// image map and disables it in a finally block. It is released by Dispose.
        /// </summary>
        private PropertyBag         _regions;

        /// <summary>
        /// Set by SetOutputSuppressed or when RenderCallbackContent detects unloaded request state.
        /// While true, non-forced SaveState calls do nothing, and RenderCallbackContent skips both
        /// resetting value types and saving.
        /// </summary>
        private bool    _forceSaveState     = false;
        /// <summary>
        /// Set only by ApplyLoadedState. Once true, LoadState(false) stops loading, and
        /// RenderCallbackContent no longer treats posted state as stale.
        /// </summary>
        private bool    _isLoaded           = false;
        /// <summary>
        /// True after a load that delivered chart state or series data; reported by
        /// HasChartStateData.
        /// </summary>
        private bool    _hasStateData       = false;
        /// <summary>
        /// Set after the first SaveState pass, forced or not, so any later non-forced save by this
        /// instance is skipped; reported by IsStateSaved.
        /// </summary>
        private bool    _forceSaveStateSet  = false;

        private Panel   _chartPanel;
        private Panel	_chartControl;

        /// <summary>
        /// Starts at zero and is only lowered by ConsumeHeight, once per rendered image and once
        /// per toolbar.
        /// </summary>
        private int     _addedToHeight;

        /// <summary>
        /// The configured state content. The value Auto lets GetContentState choose what is saved
        /// and posted from the chart's features and data.
        /// </summary>
        private CallbackStateContent _callbackStateContent;

        /// <summary>
        /// True only while RenderCallbackContent runs.
        /// </summary>
        internal bool       isRendering     = false;
        /// <summary>
        /// Set by every GetCallbackEventReference call. It makes HasCallbackWork true even when no
        /// toolbar or context menu is enabled.
        /// </summary>
        private bool        _forceLoadState = false;

        /// <summary>
        /// Built lazily by the SessionKey getter unless assigned first.
        /// </summary>
        private string      _sessionKey     = null;
        /// <summary>
        /// Cache for the HitTest property, filled on the first read that yields a non-null result.
        /// </summary>
        private object      _hitTest        = null;
        /// <summary>
        /// Formatter key from GenerateUniqueIDHash, computed once and then reused.
        /// </summary>
        private byte[]      _uniqueIDHash   = null;

        /// <summary>
        /// Created lazily by the LosFormatter property.
        /// </summary>
        private LosFormatter _formatter = null;

        /// <summary>
        /// Stays empty until SetCommand replaces it. Every TryHandle method and
        /// RenderCallbackContent read it through EventArguments.
        /// </summary>
        private CommandEventArgs _commandEventArgs               = new CommandEventArgs(string.Empty, string.Empty);
        /// <summary>
        /// Built from an empty string, which contains no separator and has no comma, so its point
        /// stays Point.Empty and HitTest returns null until TryHandleCommand or
        /// TryHandleToolbarRender replaces it.
        /// </summary>
        private CallbackQuery _hitTestQuery = new CallbackQuery(string.Empty);

        //JS Query update
        private List<KeyValuePair<string, string>> _output              = new List<KeyValuePair<string, string>>();

        //Server Output
        private bool        _isContentUpdated           = true;

        /// <summary>
        /// Toolbars added through AddToolbar. A non-empty registry alone counts as a client
        /// feature.
        /// </summary>
        private List<ChartToolbar> _toolbarRegistry        = new List<ChartToolbar>();

        /// <summary>
        /// X view position before SaveZoomPosition moved it. NaN means RestoreZoomPosition has
        /// nothing to put back.
        /// </summary>
        private double _xPosition = Double.NaN;
        /// <summary>
        /// Last position applied by SaveZoomPosition, returned by GetCurrentZoomPosition.
        /// RestoreZoomPosition does not reset it.
        /// </summary>
        private double _newXPosition = Double.NaN;

        #endregion


#region Initialization and Dispose

        /// <summary>
        /// Checks the container before calling AddService, so a second manager for the same
        /// container fails with ArgumentException. The chart is looked up only after this instance
        /// is registered, and a container without a Chart causes ArgumentNullException.
        /// </summary>
        internal ChartCallbackManager(ServiceContainer service)
        {
            // Check args
            if(service == null)
                throw new ArgumentNullException("service");

            // Check that "ChartCallbackManager" was not already initialized
            if(service.GetService(typeof(ChartCallbackManager)) != null)
                throw new ArgumentException(StringDecoder.Decode("ᒽᓑᓎᒉᒬᓑᓊᓛᓝᒬᓊᓕᓕᒫᓊᓌᓔᒱᓊᓗᓍᓕᓎᓛᒉᓒᓜᒉᓊᓕᓕᓛᓊᓍᓢᒉᓛᓎᓐᓒᓜᓝᓛᓎᓍᒉᓊᓜᒉᓜᓎᓛᓟᓒᓌᓎᒗ"));

            // Save service
            this._service = service;

            // Add "CallbackManager" to service container
            this._service.AddService(typeof(ChartCallbackManager), this);

            // Get chart
            this._chart = this.GetService(typeof(Chart)) as Chart;
            if(this._chart == null)
                throw new ArgumentNullException(StringDecoder.Decode("ᓌᓑᓊᓛᓝ"));

            // The region bag receives the same container, so it resolves the same chart and
            // manager.
            this._regions = new PropertyBag(service);
        }

        /// <summary>
        /// _regions is the only resource released. Nulling it makes repeated calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _regions != null)
            {
                _regions.Dispose();
                _regions = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
#endregion

        
#region Properties

        /// <summary>
        /// Mirrors _isContentUpdated. It reads false after a handler answered with HTML only, and
        /// true again once RenderCallbackContent finishes.
        /// </summary>
        internal bool paintPerformed
        {
            get
            {
                return _isContentUpdated;
            }
        }

        internal CallbackStateContent CallbackStateContent
        {
            get
            {
                return _callbackStateContent;
            }
        }

        internal void SetCallbackState(CallbackStateContent value)
        {
            _callbackStateContent = value;
        }

        /// <summary>
        /// True once any callback reference has been generated, or when the chart has a client
        /// feature.
        /// </summary>
        internal bool HasCallbackWork
        {
            get
            {
                return _forceLoadState || HasClientFeatures;
            }
        }

        /// <summary>
        /// Any one of these makes an Auto GetContentState resolve to All.
        /// </summary>
        internal bool HasClientFeatures
        {
            get
            {
                return _chart.UI.ContextMenu.Enabled || _chart.UI.Toolbar.Enabled || _toolbarRegistry.Count > 0;
            }
        }

        /// <summary>
        /// Only forwards the zoom request to the chart's own check.
        /// </summary>
        internal bool ApplyZoomState(Ajax.ZoomEngineState request)
        {
            return Chart.CanPerformZoom(request);
        }

        private Chart Chart
        {
            get
            {
                return _chart;
            }
        }

        /// <summary>
        /// Null when there is no chart. After the constructor the chart is always set, so this
        /// follows Chart.Page.
        /// </summary>
        private Page Page
        {
            get
            {
                if( Chart != null)
                    return Chart.Page;

                return null;
            }
        }

        internal CommandEventArgs EventArguments 
        { 
            get 
            { 
                return _commandEventArgs; 
            } 
        }

        /// <summary>
        /// Gets and sets session variable name for zoom.
        /// </summary>
        public string SessionKey
        {
            // Built on first read. Assigning null makes the next read build the key again from the
            // chart's type and UniqueID.
            get
            {
                if( this._sessionKey == null )
                {
                    this._sessionKey = this.BuildSessionKey();
                }
                return this._sessionKey;
            }
            set
            {
                this._sessionKey = value;
            }
        }

        internal PropertyBag Regions
        {
            get
            {
                return _regions;
            }
        }

        /// <summary>
        /// The first child of ChartControl, which InitializeChartControl adds as the inner panel.
        /// Reading this first also forces ChartControl to be built.
        /// </summary>
        internal Panel ChartPanel
        {
            get
            {
                if (_chartPanel == null)
                    _chartPanel = (this.ChartControl.Controls[0] as Panel) ;

                return _chartPanel;
            }
        }

        /// <summary>
        /// Built once by InitializeChartControl, which reads the chart's size, attributes and UI
        /// settings at the time of the first access.
        /// </summary>
        internal Panel ChartControl
        {
            get
            {
                if (_chartControl == null)
                    _chartControl = this.InitializeChartControl();

                return _chartControl;
            }
        }

        /// <summary>
        /// Returns the live queue, so entries added by callers appear in the next
        /// RenderCallbackContent response.
        /// </summary>
        internal List<KeyValuePair<string, string>> Output
        {
            get
            {
                return _output;
            }
        }

        #endregion

        
#region Public Methods

        /// <summary>
        /// Disables chart update after callback if the disable parameter is true.
        /// </summary>
        /// <param name="disable">Parameter that defines whether to enable or disable chart update.</param>
        public void DisableUpdate(bool disable)
        {
            // Acts only during a callback; DisableUpdate(true) clears the re-render flag.
            // RenderCallbackContent reads the flag after the handlers and Chart.OnCallback have
            // run, so the last write before that point decides whether a new image is sent.
            if (this.Page != null && this.Page.IsCallback)
                this.SetRenderPending(!disable);
        }

        /// <summary>
        /// Gets a JavaScript wait reference for performing a callback with specified arguments.
        /// </summary>
        /// <param name="command">Command which should be executed on the server side e.g. "Print"</param>
        /// <param name="arguments">Additional arguments passed to the regular Command event on the server side.</param>
        /// <returns>A reference for performing a callback with specified arguments.</returns>
        public string GetCallbackEventReference(string command, string arguments)
        {
            // Shows the wait cursor and passes the browser event.
            return GetCallbackEventReference(command, arguments, true, true);
        }

        /// <summary>
        /// Gets a JavaScript wait reference for performing a callback with specified arguments.
        /// </summary>
        /// <param name="command">Command which should be executed on the server side e.g. "Print"</param>
        /// <param name="arguments">Additional arguments passed to the regular Command event on the server side.</param>
        /// <returns>A reference for performing a callback with specified arguments.</returns>
        public string GetCallbackMethodReference(string command, string arguments)
        {
            // Shows the wait cursor but passes null instead of the event.
            return GetCallbackEventReference(command, arguments, true, false);
        }

        /// <summary>
        /// Gets a JavaScript async reference for performing a callback with specified arguments.
        /// </summary>
        /// <param name="command">Command which should be executed on the server side e.g. "Print"</param>
        /// <param name="arguments">Additional arguments passed to the regular Command event on the server side.</param>
        /// <returns>A reference for performing a callback with specified arguments.</returns>
        public string GetCallbackAsyncMethodReference(string command, string arguments)
        {
            // No wait cursor and no event.
            return GetCallbackEventReference(command, arguments, false, false);
        }

        /// <summary>
        /// Gets a JavaScript reference for performing a callback with specified arguments.
        /// </summary>
        /// <param name="command">Command which should be executed on the server side e.g. "Print"</param>
        /// <param name="arguments">Additional arguments passed to the regular Command event on the server side.</param>
        /// <param name="showCursorWait">If set to true, cursor wait appears while callback is processed.</param>
        /// <param name="passEvent">If set to true, event is sent in the JavaScript function.</param>
        /// <returns>A reference for performing a callback with specified arguments.</returns>
        public string GetCallbackEventReference(string command, string arguments, bool showCursorWait, bool passEvent)
        {
            // Generating any reference marks the page as having callback work, even if the script
            // is never used.
            _forceLoadState = true;

            // Chooses whether the client call receives the browser event object or null.
            string eventVariable = passEvent ? "event" : "null";

            // The wait-cursor template takes three format values: the chart UniqueID, the command
            // and arguments joined by the separator that SetCommand splits on, and the AJAX zoom
            // flag. The other template uses only the first two.
            if (showCursorWait)
                return string.Format(StringDecoder.Decode("ᒬᓑᓊᓛᓝᒬᒫᒗᓌᓊᓕᓕᒑ") + eventVariable + StringDecoder.Decode("ᒕᒐᓤᒙᓦᒐᒕᒐᓤᒚᓦᒐᒒᒤ"),
                                        Chart.UniqueID,
                                        command + StringDecoder.Decode("ᒣᒣ") + arguments,
                                        this.Chart.AJAXZoomEnabled);
            return string.Format(StringDecoder.Decode("ᒬᓑᓊᓛᓝᒬᒫᒗᓌᓊᓕᓕᒪᓜᓢᓗᓌᒑ") + eventVariable + StringDecoder.Decode("ᒕᒐᓤᒙᓦᒐᒕᒐᓤᒚᓦᒐᒒᒤ"),
                                    Chart.UniqueID,
                                    command + StringDecoder.Decode("ᒣᒣ") + arguments);

        }

        /// <summary>
        /// Generates a HyperLink for performing a callback with specified parameters.
        /// </summary>
        /// <param name="command">Command param of the callback.</param>
        /// <param name="arguments">Arguments of the callback.</param>
        /// <returns>HyperLink string.</returns>
        public string GetCallbackClientHyperlink(string command, string arguments) {
            // Prefixes the method reference with the javascript scheme so it can be used as a link
            // href.
            return "javascript:" + GetCallbackMethodReference(command, arguments);
        }

        /// <summary>
        /// Sets a client control HTML content.
        /// </summary>
        /// <param name="controlId">Client control's ID.</param>
        /// <param name="controlContent">Control's inner HTML.</param>
        public void UpdateClientControl(string controlId, string controlContent)
        {
            // Only queues the content under the client ID; it reaches the browser with the next
            // RenderCallbackContent response.
            this.AddCallbackOutput(controlId, controlContent);
        }

        /// <summary>
        /// Updates a client side control with the specified control.
        /// </summary>
        /// <param name="control">Control to replace the specified client side control.</param>
        public void UpdateClientControl(Control control)
        {
            string outputHtml = string.Empty;
            // Renders the control to a string. A fixed marker is placed before the HTML, and the
            // result is queued under the control's ClientID.
            using (StringHtmlWriter writer = new StringHtmlWriter())
            {
                control.RenderControl(writer);
                outputHtml = writer.ToString();
            }
            AddCallbackOutput(control.ClientID, StringDecoder.Decode("ᒥᒊᒖᒖᓞᓜᓎᓛᒖᒖᒧ") + outputHtml);
        }

        /// <summary>
        /// Schedules specified JavaScript source code for execution at the beginning of OnCallback event handlers.
        /// </summary>
        /// <param name="jsSourceCode">JS source code to execute.</param>
        public void ExecuteClientScript(string jsSourceCode)
        {
            // Entries under this shared key are written after all other entries in
            // RenderCallbackContent, so scripts reach the client after the content updates they
            // may depend on.
            this.AddCallbackOutput( StringDecoder.Decode("ᓓᓊᓟᓊᓜᓌᓛᓒᓙᓝ"), jsSourceCode );
        }

        public void AddCallbackOutput(string param, string content)
        {
            // Duplicate keys are allowed and kept in insertion order; the queue is cleared at the
            // end of each RenderCallbackContent.
            _output.Add(new KeyValuePair<string,string>(param, content));
        }
#endregion


#region Internal Methods

        internal void AddToolbar(ChartToolbar toolbar)
        {
            _toolbarRegistry.Add(toolbar);
        }

        internal void RemoveToolbar(ChartToolbar toolbar)
        {
            _toolbarRegistry.Remove(toolbar);
        }

        /// <summary>
        /// Client IDs in registration order. These are the targets passed to
        /// Toolbar.SendCallbackUpdates.
        /// </summary>
        internal string[] GetToolbarClientIds()
        {
            System.Collections.ArrayList clientIDs = new System.Collections.ArrayList();
            foreach( ChartToolbar toolbar in _toolbarRegistry)
                clientIDs.Add( toolbar.ClientID );

            return (string[])clientIDs.ToArray(typeof(string));
        }

        /// <summary>
        /// Returns the live registry, not a copy.
        /// </summary>
        internal List<ChartToolbar> GetToolbars()
        {
            return _toolbarRegistry;
        }

        /// <summary>
        /// True makes later non-forced SaveState calls do nothing. RenderCallbackContent then also
        /// leaves the series value types as ApplyAutoValueTypes set them.
        /// </summary>
        internal void SetOutputSuppressed(bool b)
        {
            _forceSaveState = b;
        }

        internal void SetRenderPending(bool b)
        {
            _isContentUpdated = b;
        }
 
        internal string GetPrefixedCallbackReference(string command, string arguments)
        {
            // The prefix sends the command to HandleCallbackCommand instead of
            // Chart.OnCommandExecuted when the callback arrives.
            return GetCallbackEventReference(CommandPrefix + command, arguments);
        }

        /// <summary>
        /// Queues the rendered HTML under the control's ClientID without the marker that
        /// UpdateClientControl(Control) adds.
        /// </summary>
        internal void AddControlOutput(System.Web.UI.WebControls.WebControl control)
        {
            using (StringHtmlWriter Writer = new StringHtmlWriter())
            {
                control.RenderControl(Writer);
                _output.Add(new KeyValuePair<string, string>(control.ClientID, Writer.ToString()));
            }
        }

        internal CallbackQuery HitTestQuery
        {
            get
            {
                return _hitTestQuery;
            }
        }

        /// <summary>
        /// Uses the point of the current _hitTestQuery. Point.Empty means no point, so a click at
        /// 0,0 also yields null.
        /// </summary>
        internal object HitTest
        {
            get
            {
                //Get hit test point
                System.Drawing.Point point = _hitTestQuery.GetPointParam();
                if (point == System.Drawing.Point.Empty)
                    return null;

                //Do not calculate result multiple times
                if (_hitTest == null)
                {
                    //Hit test is Chart object level
                    _hitTest = Chart.HitTest(point.X, point.Y);
                }

                return _hitTest;
            }
        }

        /// <summary>
        /// Expects exactly "x,y". For example, "120,45" gives (120, 45), while "120" or "a,b"
        /// throws ArgumentException. The catch turns parse and overflow errors into that one
        /// exception.
        /// </summary>
        private Point ParsePointObject(string point)
        {
            //Ensure HitTestQuery is set
            CallbackQuery query = this.HitTestQuery;

            Point pointResult = Point.Empty;
            bool parsed = false;
            string[] array = point.Split(',');

            if (array.Length == 2)
            {
                try
                {
                    pointResult.X = Int32.Parse(array[0]);
                    pointResult.Y = Int32.Parse(array[1]);

                    parsed = true;
                }
                catch { }
            }

            if (!parsed)
                throw new ArgumentException(StringDecoder.Decode("ᒲᓗᓟᓊᓕᓒᓍᒉᓊᓛᓐᓞᓖᓎᓗᓝᒣᒉᓌᓕᓒᓌᓔᒉᓌᓘᓘᓛᓍᓒᓗᓊᓝᓎᓜ"));

            return pointResult;
        }

        /// <summary>
        /// Same pattern as the other TryHandle methods: the command name is compared, ignoring
        /// case, with CommandPrefix plus a fixed name. True means the command was consumed, and
        /// HandleCallbackCommand stops there.
        /// </summary>
        internal bool TryHandleImageClick()
        {
            //Parse input
            CommandEventArgs args = this.EventArguments;
            string command = args.CommandName.ToLower();

            if (command.Equals(CommandPrefix + StringDecoder.Decode("ᓌᓕᓒᓌᓔ"), StringComparison.InvariantCultureIgnoreCase))
            {
                // The command argument must be a string of the form "x,y", or the
                // ArgumentException from ParsePointObject leaves this method.
                Point point = ParsePointObject((string)args.CommandArgument);

                this.Chart.OnImageClick(new ImageClickEventArgs(point.X, point.Y));
                
                return true;
            }

            return false;
        }

        /// <summary>
        /// The argument is a list of key=value pairs joined by '&amp;'. One key selects the chart
        /// area by name, and only when that name exists. Another key picks the axis: X when its
        /// value is "X" in any case, otherwise Y.
        /// </summary>
        internal bool TryHandleScroll()
        {
            //Parse input
            CommandEventArgs args = this.EventArguments;
            string command = args.CommandName.ToLower();
            
            if (command.Equals(CommandPrefix + StringDecoder.Decode("ᓜᓌᓛᓘᓕᓕᓒᓗᓐ"), StringComparison.InvariantCultureIgnoreCase))
            {
                string param = args.CommandArgument.ToString();
                
                string[] arrParams = param.Split('&');
                ChartArea area = null;
                Axis axis = null;

                // The axis branch reads area, so the area pair has to come before the axis pair in
                // the argument.
                foreach(string fromtoPair in arrParams)
                {
                    string[] pair = fromtoPair.Split('=');
                    if (pair.Length == 2)
                    {
                        if (pair[0] == StringDecoder.Decode("ᓊᓛᓎᓊ"))
                        {
                            if (Chart.ChartAreas.GetIndex(pair[1]) > -1)
                                area = this.Chart.ChartAreas[pair[1]];
                        }
                        else if (pair[0] == StringDecoder.Decode("ᓊᓡᓒᓜ"))
                        {
                            if (pair[1].ToUpper() == "X")
                                axis = area.AxisX;
                            else
                                axis = area.AxisY;
                        }
                    }
                }

                Chart.ChartScrollEventArgs scrollArgs = new Chart.ChartScrollEventArgs(area, axis, false);

                Chart.OnScroll(scrollArgs);
                
                // The scroll handlers decide through UpdateChart whether RenderCallbackContent
                // renders a new image.
                this._isContentUpdated = scrollArgs.UpdateChart;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds the color dialog and queues three entries: its HTML under a name with one of two
        /// suffixes chosen by ShowSelection, its script, and a second script built from the dialog
        /// caption. The chart image is not re-rendered.
        /// </summary>
        internal bool TryHandleColorSelector()
        {
            //Parse input
            CommandEventArgs args = this.EventArguments;
            string command = args.CommandName.ToLower();
            
            if (command.Equals(CommandPrefix + StringDecoder.Decode("ᓌᓕᓛᓍᓕᓐ"), StringComparison.InvariantCultureIgnoreCase))
            {
                //Create control
                Ajax.ASP.ColorSelectorDlg dlgColor = new Ajax.ASP.ColorSelectorDlg();
                dlgColor.ID = Chart.ID + StringDecoder.Decode("ᒬᓕᓛᒭᓕᓐ");

                // Localization resources are loaded before they are handed to the dialog and
                // before it is initialized, and Localize runs before rendering.
                Chart.UI.LocalizationManager.Load();
                dlgColor.Resources = Chart.UI.LocalizationManager.Resources;
                dlgColor.InitializeAsUserControl(null);

                dlgColor.PaletteChart = this.Chart;

                string[] arrParams = ((string)args.CommandArgument).Split('/');
                // Only an argument of exactly two '/'-separated parts preselects a color name and
                // value; otherwise the dialog keeps its defaults.
                if (arrParams.Length == 2)
                {
                    dlgColor.SelectedColorName = arrParams[0];
                    dlgColor.SelectedColor = DundasColorEditor.ParseColor(arrParams[1]);
                }

                //HTML output
                using (StringHtmlWriter writer = new StringHtmlWriter())
                {
                    Chart.UI.LocalizationManager.Localize(dlgColor);
                    dlgColor.RenderControl(writer);

                    string controlDefaultName = StringDecoder.Decode("ᓍᓜᓈᓙᓘᓙᓞᓙ");
                    controlDefaultName += StringDecoder.Decode("ᒩᒩᒩ") + (((ColorPickerControl)dlgColor).ShowSelection ? StringDecoder.Decode("ᒚ") : StringDecoder.Decode("ᒙ"));

                    this.Chart.CallbackManager.AddCallbackOutput(controlDefaultName, writer.ToString());
                    this.Chart.CallbackManager.AddCallbackOutput(StringDecoder.Decode("ᓓᓊᓟᓊᓜᓌᓛᓒᓙᓝ"), dlgColor.BuildScript());
                    this.Chart.CallbackManager.AddCallbackOutput(StringDecoder.Decode("ᓓᓊᓟᓊᓜᓌᓛᓒᓙᓝ"), StringDecoder.Decode("ᒭᓞᓗᓍᓊᓜᒬᓑᓊᓛᓝᒗᓝᓘᓙᒭᓒᓊᓕᓘᓐᒑᒒᒗᓜᓎᓝᒽᓒᓝᓕᓎᒑᒐ") + ((ColorPickerControl)dlgColor).Caption + StringDecoder.Decode("ᒐᒒᒤ"));
                }

                _isContentUpdated = false;

                return true;
            }

            return false;
        }

        /// <summary>
        /// data is split on '!' and needs at least six fields: output key, 3D flag, editor ID, an
        /// attribute value, an enum name and a pixel width. Fewer fields cause
        /// IndexOutOfRangeException, and a bad width or enum name makes the parse calls throw.
        /// </summary>
        private void SendIDE(string data, Color startColor, Color endColor)
        {
            //Create control
            ChartElementEditor IDE = new ChartElementEditor();

            //Sender ID
            string[] requestParams = data.Split('!');
            IDE.Chart = this.Chart;
            IDE.ID = requestParams[2];
            IDE.Is3D = requestParams[1] == StringDecoder.Decode("ᓐ");
            IDE.Width = new Unit(int.Parse(requestParams[5]), UnitType.Pixel);
            IDE.Attributes.Add(StringDecoder.Decode("ᓕᓒᓍ"), requestParams[3]);

            // Field 4 is parsed, ignoring case, as a GradientType for the 3D editor and as a
            // ChartHatchStyle otherwise.
            if (IDE.Is3D)
            {
                IDE.GradientType = (GradientType)Enum.Parse(typeof(GradientType), requestParams[4], true);
            }
            else
            {
                IDE.HatchStyle = (ChartHatchStyle)Enum.Parse(typeof(ChartHatchStyle), requestParams[4], true);
            }

            IDE.Color1	= startColor;
            IDE.Color2	= endColor;

            Chart.UI.LocalizationManager.Load();
            ((SelectListControl)IDE).Resources	= Chart.UI.LocalizationManager.Resources;

            //HTML output
            using ( StringHtmlWriter writer = new StringHtmlWriter() )
            {
                IDE.RenderControl(writer);
                // One entry per descriptor, keyed by field 0.
                Chart.CallbackManager.AddCallbackOutput(requestParams[0], writer.ToString() );
            }
        }

        /// <summary>
        /// The argument has the form "descriptors/start;end". The comma-separated descriptors each
        /// go to SendIDE with the same two colors, and no new image is rendered. An argument
        /// without '/' or ';' causes IndexOutOfRangeException.
        /// </summary>
        internal bool TryHandleGradient()
        {
            //Parse input
            CommandEventArgs args = this.EventArguments;
            string command = args.CommandName.ToLower();
            
            if(command.Equals(CommandPrefix + StringDecoder.Decode("ᓌᓕᓛᓐᓑ"), StringComparison.InvariantCultureIgnoreCase))
            {
                string[] arrParams = ((string)args.CommandArgument).Split('/');
                string[] arrParamsColor = arrParams[1].Split(';');
                
                Color startColor = DundasColorEditor.ParseColor(arrParamsColor[0]);
                Color endColor = DundasColorEditor.ParseColor(arrParamsColor[1]);

                foreach(string name in arrParams[0].Split(','))
                    SendIDE(name, startColor, endColor);

                _isContentUpdated = false;
                return true;
            }
                
            return false;
        }

        /// <summary>
        /// Mirrors TryHandleColorSelector for fonts. An argument of exactly two '/'-separated parts
        /// preselects a family and a font, and the HTML name suffix follows ApplyWaitScript.
        /// </summary>
        internal bool TryHandleFontSelector()
        {
            //Parse input
            CommandEventArgs args = this.EventArguments;
            string command = args.CommandName.ToLower();
            
            if (command.Equals(CommandPrefix + StringDecoder.Decode("ᓏᓗᓝᓍᓕᓐ"), StringComparison.InvariantCultureIgnoreCase))
            {
                //Create control
                Ajax.ASP.FontSelectDlg FontDialog = new Ajax.ASP.FontSelectDlg();
                FontDialog.ID = Chart.ID + StringDecoder.Decode("ᒯᓗᓝᒭᓕᓐ");

                Chart.UI.LocalizationManager.Load();
                FontDialog.Resources = Chart.UI.LocalizationManager.Resources;
                FontDialog.InitializeAsUserControl(null);

                FontDialog.PreviewChart = this.Chart;

                string[] arrParams = ((string)args.CommandArgument).Split('/');
                if (arrParams.Length == 2)
                {
                    FontDialog.SelectedFamilyName = arrParams[0];
                    FontDialog.SelectedFont = DundasFontEditor.String2Font(arrParams[1]);
                }

                //HTML output
                using (StringHtmlWriter writer = new StringHtmlWriter())
                {
                    Chart.UI.LocalizationManager.Localize(FontDialog);
                    FontDialog.RenderControl(writer);

                    string controlDefaultName = StringDecoder.Decode("ᓍᓜᓈᓙᓘᓙᓞᓙ");
                    controlDefaultName += StringDecoder.Decode("ᒩᒩᒩ") + (((IFontDialogSettings)FontDialog).ApplyWaitScript ? StringDecoder.Decode("ᒚ") : StringDecoder.Decode("ᒙ"));
                    
                    this.Chart.CallbackManager.AddCallbackOutput(controlDefaultName, writer.ToString());
                    this.Chart.CallbackManager.AddCallbackOutput(StringDecoder.Decode("ᓓᓊᓟᓊᓜᓌᓛᓒᓙᓝ"), FontDialog.BuildStartupScript());
                    this.Chart.CallbackManager.AddCallbackOutput(StringDecoder.Decode("ᓓᓊᓟᓊᓜᓌᓛᓒᓙᓝ"), StringDecoder.Decode("ᒭᓞᓗᓍᓊᓜᒬᓑᓊᓛᓝᒗᓝᓘᓙᒭᓒᓊᓕᓘᓐᒑᒒᒗᓜᓎᓝᒽᓒᓝᓕᓎᒑᒐ") + ((IFontDialogSettings)FontDialog).Title + StringDecoder.Decode("ᒐᒒᒤ"));
                }

                _isContentUpdated = false;

                return true;
            }

            return false;
        }

        /// <summary>
        /// The opposite of the dialog handlers: it forces a new image and marks the toolbar dirty
        /// so the toolbar is rebuilt.
        /// </summary>
        internal bool TryHandleToolbarRefresh()
        {
            //Parse input
            CommandEventArgs args = this.EventArguments;
            string command = args.CommandName.ToLower();

            if(command.Equals(CommandPrefix + StringDecoder.Decode("ᓛᓎᓏᓛᓎᓜᓑ"), StringComparison.InvariantCultureIgnoreCase))
            {
                _isContentUpdated = true;

                Chart.UI.Toolbar.MarkDirty();
                
                return true;
            }

            return false;
        }

        /// <summary>
        /// The argument is parsed into a CallbackQuery and stored as _hitTestQuery, so HitTest sees
        /// its point. A command name that FindCommand does not know still returns true, and nothing
        /// happens.
        /// </summary>
        internal bool TryHandleCommand()
        {
            //Parse input
            CommandEventArgs args = this.EventArguments;
            string command = args.CommandName.ToLower();

            if (command.Equals(CommandPrefix + StringDecoder.Decode("ᓌᓖᓍ"), StringComparison.InvariantCultureIgnoreCase))
            {
                //Create hittest object
                CallbackQuery hitTestQuery = new CallbackQuery((string)args.CommandArgument);
                _hitTestQuery = hitTestQuery;

                Command command2 = Chart.UI.Commands.FindCommand(hitTestQuery.Command);
                if (command2 != null)
                {
                    // A context-menu dialog request renders a submenu. The HTML is queued only
                    // when RenderSubMenu reports success, and the image is never re-rendered.
                    if (hitTestQuery.IsContextMenuDialog)
                    {
                        ChartToolbar menuToShow = ChartToolbar.Create(this.Chart);
                        using (StringHtmlWriter writer = new StringHtmlWriter())
                        {
                            if (menuToShow.RenderSubMenu(writer, command2, hitTestQuery.GetPointParam(), hitTestQuery.Args))
                            {
                                this.AddCallbackOutput(StringDecoder.Decode("ᓖᓎᓗᓞ"), writer.ToString());
                            }
                        }
                        _isContentUpdated = false;
                    }
                    else
                    {
                        object item = null;
                        // The hit test runs only when the query carried a point; otherwise the
                        // command gets a null item.
                        if (hitTestQuery.GetPointParam() != System.Drawing.Point.Empty)
                            item = this.Chart.HitTest(hitTestQuery.GetPointParam().X, hitTestQuery.GetPointParam().Y);


                        // Client-only tools skip the image. The flag is set before Execute, so
                        // anything the command does through SetRenderPending or DisableUpdate
                        // takes precedence.
                        _isContentUpdated = !(command2.Tool is ClientOnlyCommand);
                        command2.Execute(item, hitTestQuery.Args);
                    }

                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Renders the context menu at the query's point and always suppresses the image. The query
        /// is kept in _hitTestQuery for later HitTest reads.
        /// </summary>
        internal bool TryHandleToolbarRender()
        {
            //Parse input
            CommandEventArgs args = this.EventArguments;
            string command = args.CommandName.ToLower();

            if (command.Equals(CommandPrefix + StringDecoder.Decode("ᓌᓗᓝᓡ"), StringComparison.InvariantCultureIgnoreCase))
            {
                //Create hittest object
                CallbackQuery hitTestQuery = new CallbackQuery((string)args.CommandArgument);
                _hitTestQuery = hitTestQuery;
                _isContentUpdated = false;

                ChartToolbar menuToShow = ChartToolbar.Create(this.Chart);
                using (StringHtmlWriter writer = new StringHtmlWriter())
                {
                    if (menuToShow.RenderContextMenu(writer, hitTestQuery.GetPointParam()))
                    {
                        this.AddCallbackOutput(StringDecoder.Decode("ᓖᓎᓗᓞ"), writer.ToString());
                    }
                }
                
                return true;
            }
            return false;
        }

        /// <summary>
        /// The first handler that returns true ends the chain, so the order decides which handler
        /// wins. Region clicks are tried second. The result of the scroll handler is ignored, and a
        /// prefixed command that no handler recognizes does nothing.
        /// </summary>
        private void HandleCallbackCommand()
        {
            if (TryHandleImageClick())
                return;
            if (Regions.TryHandleRegionClick())
                return;
            if (TryHandleCommand())
                return;
            if (TryHandleToolbarRefresh())
                return;
            if (TryHandleToolbarRender())
                return;
            if (TryHandleColorSelector())
                return;
            if (TryHandleFontSelector())
                return;
            if (TryHandleGradient())
                return;
            TryHandleScroll();
        }
#endregion
		

#region Private Methods
        /// <summary>
        /// Concatenates three fixed fragments. The result is used as
        /// serializer.NonSerializableContent by both SerializeChartState and ApplyLoadedState, so
        /// saving and loading exclude the same content.
        /// </summary>
        internal virtual string GetNonSerializableContent()
        {
            string nonSerializableContent = StringDecoder.Decode("ᒓᒗᒲᓖᓊᓐᓎᓜᒕᒉᒷᓊᓖᓎᓍᒲᓖᓊᓐᓎᒗᒓ");
            nonSerializableContent += StringDecoder.Decode("ᒕᒭᓊᓝᓊᒹᓘᓒᓗᓝᒗᒓᒕᒉᒓᒗᒹᓘᓒᓗᓝᓜᒕᒉᒼᓎᓛᓒᓎᓜᒗᒹᓘᓒᓗᓝᓜ");
            nonSerializableContent += StringDecoder.Decode("ᒕᒬᓑᓊᓛᓝᒪᓛᓎᓊᒗᒪᓡᓎᓜᒕᒉᒓᒗᒲᓜᒭᓒᓛᓝᓢᒕᒉᒸᓕᓊᓙᒬᓑᓊᓛᓝᒗᒪᓕᓠᓊᓢᓜᒻᓎᓌᓛᓎᓊᓝᓎᒱᓘᓝᓛᓎᓐᓒᓘᓗᓜ");
            return nonSerializableContent;
        }

        /// <summary>
        /// Registered once per page through the key check. A placeholder in the dialog script is
        /// replaced by the resolved handler URL.
        /// </summary>
        private void RegisterMainScript()
        {
            ClientScriptManager clientScriptManager = Page.ClientScript;
            if (!clientScriptManager.IsClientScriptBlockRegistered(StringDecoder.Decode("ᓌᓑᓊᓛᓝᓈᓍᓒᓊᓕᓘᓐ")))
            {
                string mainScriptBlockText = SourceCode.Ajax.Images.DialogPattern;
                mainScriptBlockText = mainScriptBlockText.Replace(StringDecoder.Decode("ᒑᓒᓖᓊᓐᓎᒒ"), this.Page.ResolveUrl(ChartHttpHandler.GetUrl(StringDecoder.Decode("ᒼᓘᓞᓛᓌᓎᒬᓘᓍᓎᒗᒪᓓᓊᓡᒗᒲᓖᓊᓐᓎᓜᒣᒣᓌᓕᓘᓜᓎᓠᓒᓗᒗᓐᓒᓏ"), Chart)));
                // During an AJAX request, newlines are stripped and the block is embedded in a
                // command sent through InvokeCallbackMethod instead of being registered as a
                // script block.
                if (ChartRenderingHelper.IsAjaxRequest())
                {
                    mainScriptBlockText = mainScriptBlockText.Replace(Environment.NewLine, "");
                    string command = StringDecoder.Decode("ᓟᓊᓛᒉᓙᒉᒦᒉᓍᓘᓌᓞᓖᓎᓗᓝᒗᓌᓛᓎᓊᓝᓎᒮᓕᓎᓖᓎᓗᓝᒑᒐᓍᓒᓟᒐᒒᒤᒉᓙᒗᓒᓗᓗᓎᓛᒱᒽᒶᒵᒉᒦᒉᒐ") + mainScriptBlockText + StringDecoder.Decode("ᒐᒤᒉᓍᓘᓌᓞᓖᓎᓗᓝᒗᓊᓙᓙᓎᓗᓍᒬᓑᓒᓕᓍᒑᓙᒒᒤ");
                    ChartRenderingHelper.InvokeCallbackMethod(null, Chart, typeof(Chart), StringDecoder.Decode("ᓌᓑᓊᓛᓝᓈᓍᓒᓊᓕᓘᓐ"), command, true);
                }
                else
                    clientScriptManager.RegisterClientScriptBlock(typeof(Chart), StringDecoder.Decode("ᓌᓑᓊᓛᓝᓈᓍᓒᓊᓕᓘᓐ"), mainScriptBlockText);
            }
        }

        /// <summary>
        /// Runs only on full page requests, not during callbacks.
        /// </summary>
        internal void RegisterClientScripts()
        {
            if (Page != null && !Page.IsCallback)
            {
                //Register Javascript Function for callback         
                Page.ClientScript.GetCallbackEventReference(StringDecoder.Decode("ᓌᓘᓗᓝᓛᓘᓕᒷᓊᓖᓎ"), StringDecoder.Decode("ᓊᓛᓐᓜ"), StringDecoder.Decode("ᓌᓕᓒᓎᓗᓝᒬᓊᓕᓕᓋᓊᓌᓔ"), StringDecoder.Decode("ᓌᓘᓗᓝᓎᓡᓝ"), StringDecoder.Decode("ᓌᓕᓒᓎᓗᓝᒮᓛᓛᓘᓛᒬᓊᓕᓕᓋᓊᓌᓔ"), false);

                ChartRenderingHelper.RegisterPageScript(Chart.Page, ChartHttpHandler.GetUrl(StringDecoder.Decode("ᒼᓘᓞᓛᓌᓎᒬᓘᓍᓎᒗᒪᓓᓊᓡᒗᒽᓘᓘᓕᓋᓊᓛᒗᓌᓜᓜ"), Chart));
                ChartRenderingHelper.RegisterStyleScript(Chart.Page, ChartHttpHandler.GetUrl(StringDecoder.Decode("ᒼᓘᓞᓛᓌᓎᒬᓘᓍᓎᒗᒪᓓᓊᓡᒗᒭᓞᓗᓍᓊᓜᒲᓖᓊᓐᓎᓜᒗᓓᓜ"), Chart));
                ChartRenderingHelper.RegisterStyleScript(Chart.Page, ChartHttpHandler.GetUrl(StringDecoder.Decode("ᒼᓘᓞᓛᓌᓎᒬᓘᓍᓎᒗᒪᓓᓊᓡᒗᒭᓞᓗᓍᓊᓜᒬᓑᓊᓛᓝᒗᓓᓜ"), Chart));
                ChartRenderingHelper.RegisterStyleScript(Chart.Page, ChartHttpHandler.GetUrl(StringDecoder.Decode("ᒼᓘᓞᓛᓌᓎᒬᓘᓍᓎᒗᒪᓓᓊᓡᒗᒬᓊᓕᓕᓋᓊᓌᓔᓜᒗᓓᓜ"), Chart));
                // Compares the three-part runtime version with a fixed string as text, not as
                // numbers. The extra startup script is registered only when the version compares
                // lower or equal.
                if (string.Compare(Environment.Version.ToString(3), StringDecoder.Decode("ᒛᒗᒙᒗᒞᒙᒠᒛᒠ")) <= 0)
                {
                    ChartRenderingHelper.RegisterStartupScriptBlock(Chart.Page, ChartHttpHandler.GetUrl(StringDecoder.Decode("ᒼᓘᓞᓛᓌᓎᒬᓘᓍᓎᒗᒪᓓᓊᓡᒗᒶᒼᒫᓞᓐᒬᓘᓖᓙᓕᓎᓝᓎᒗᓓᓜ"), Chart));
                }
                RegisterMainScript();
                ChartRenderingHelper.RegisterStyleScript(Chart.Page, ChartHttpHandler.GetUrl(StringDecoder.Decode("ᒼᓘᓞᓛᓌᓎᒬᓘᓍᓎᒗᒪᓓᓊᓡᒗᒽᓘᓘᓕᓋᓊᓛᒗᓓᓜ"), Chart));
            }
        }

        /// <summary>
        /// Returns the value before the reduction. For example, starting at 0, ConsumeHeight(300)
        /// returns 0 and leaves -300.
        /// </summary>
        internal int ConsumeHeight(int reduceFor)
        {
            int oldheight = this._addedToHeight;
            this._addedToHeight -= reduceFor;

            return oldheight;
        }

        /// <summary>
        /// Truncates Unit.Value to int and ignores the unit type, so 50% and 50px both reduce by
        /// 50.
        /// </summary>
        internal int ConsumeUnitHeight( Unit reduceFor)
        {
            return ConsumeHeight((int)reduceFor.Value);
        }


        /// <summary>
        /// Copies the chart's tooltip, CSS class, size and attributes except one key compared in
        /// lower case. The ID is the chart's ClientID. The added attribute refers to ClientID plus
        /// the same suffix passed to GetHtmlImageMap, so the two suffixes must stay equal.
        /// </summary>
        private System.Web.UI.WebControls.Image CreateResponseImage(string src) 
        {
            System.Web.UI.WebControls.Image imageControl = new System.Web.UI.WebControls.Image();
            imageControl.ImageUrl = src;
            imageControl.ToolTip = this.Chart.ToolTip;
            imageControl.CssClass = this.Chart.CssClass;
            imageControl.Width = this.Chart.Width;
            imageControl.Height = this.Chart.Height;

            foreach(string att in this.Chart.Attributes.Keys)
            {
                if (att.ToLower() != StringDecoder.Decode("ᓜᓝᓢᓕᓎ"))
                    imageControl.Attributes.Add(att, this.Chart.Attributes[att]);
            }

            imageControl.ID = Chart.ClientID;

            imageControl.GenerateEmptyAlternateText = true;

            imageControl.Attributes.Add(StringDecoder.Decode("ᓞᓜᓎᓖᓊᓙ"), StringDecoder.Decode("ᒌ") + Chart.ClientID + StringDecoder.Decode("ᒲᓖᓊᓐᓎᒶᓊᓙ"));

            return imageControl;
        }

        /// <summary>
        /// Changes nothing when the panel already has a value for this style key or when there is
        /// no HttpContext. Otherwise the first matching browser test sets its values and returns,
        /// and the last assignment is the fallback.
        /// </summary>
        private void AddHTMLClickability(Panel panel)
        {
            if (string.IsNullOrEmpty(panel.Style[StringDecoder.Decode("ᓍᓒᓜᓙᓕᓊᓢ")]) && HttpContext.Current != null)
            {
                HttpBrowserCapabilities browser = HttpContext.Current.Request.Browser;
                string browserName = browser.Browser.ToLower();
                if (browserName == StringDecoder.Decode("ᓒᓎ"))
                {
                    panel.Style[StringDecoder.Decode("ᓍᓒᓜᓙᓕᓊᓢ")] = StringDecoder.Decode("ᓒᓗᓕᓒᓗᓎ");
                    panel.Style[StringDecoder.Decode("ᓣᓘᓘᓖ")] = StringDecoder.Decode("ᒚ");
                    return;
                }
                if (browser.Browsers.Contains(StringDecoder.Decode("ᓐᓎᓌᓔᓘ")))
                {
                    panel.Style[StringDecoder.Decode("ᓍᓒᓜᓙᓕᓊᓢ")] = StringDecoder.Decode("ᒖᓖᓘᓣᒖᓒᓗᓕᓒᓗᓎᒖᓋᓘᓡ");
                    return;
                }
                panel.Style[StringDecoder.Decode("ᓍᓒᓜᓙᓕᓊᓢ")] = StringDecoder.Decode("ᓒᓗᓕᓒᓗᓎᒖᓋᓕᓘᓌᓔ");
            }
        }

        /// <summary>
        /// Builds a wrapper panel named from ClientID plus a suffix. It holds an inner panel named
        /// from the wrapper ID plus another suffix. Both take the chart's size, and the wrapper
        /// copies one attribute from the chart.
        /// </summary>
        private Panel InitializeChartControl()
        {
            //Wrapper control
            Panel wrapper = new Panel();

            wrapper.ID = Chart.ClientID + StringDecoder.Decode("ᒹᓊᓗᓎᓕ");
            wrapper.Width = Chart.Width;
            wrapper.Height = Chart.Height;
            wrapper.Attributes[StringDecoder.Decode("ᓜᓝᓢᓕᓎ")] = Chart.Attributes[StringDecoder.Decode("ᓜᓝᓢᓕᓎ")];
            wrapper.Style[StringDecoder.Decode("ᓘᓟᓎᓛᓏᓕᓘᓠ")] = StringDecoder.Decode("ᓑᓒᓍᓍᓎᓗ");
            wrapper.Style[StringDecoder.Decode("ᓝᓎᓡᓝᒖᓊᓕᓒᓐᓗ")] = StringDecoder.Decode("ᓕᓎᓏᓝ");

            this.AddHTMLClickability(wrapper);
            // With click handlers, the wrapper gets an attribute built from the prefixed click
            // callback reference, edited by two text replacements.
            if (Chart.HasClickHandlers())
            {
                wrapper.Attributes[StringDecoder.Decode("ᓘᓗᓌᓕᓒᓌᓔ")] = this.GetPrefixedCallbackReference(StringDecoder.Decode("ᓌᓕᓒᓌᓔ"), "").Replace(StringDecoder.Decode("ᒬᓑᓊᓛᓝᒬᒫᒗᓌᓊᓕᓕᒑ"), StringDecoder.Decode("ᓛᓎᓝᓞᓛᓗᒉᒬᓑᓊᓛᓝᒬᒫᒗᓌᓕᓒᓌᓔᒑ")).Replace(StringDecoder.Decode("ᒒ"), StringDecoder.Decode("ᒕᓝᓑᓒᓜᒒ"));
            }

            //Real chart output version
            Panel panel2 = new Panel();

            panel2.ID = wrapper.ID + StringDecoder.Decode("ᒮᓡ");
            panel2.Style[StringDecoder.Decode("ᓙᓘᓜᓒᓝᓒᓘᓗ")] = StringDecoder.Decode("ᓛᓎᓕᓊᓝᓒᓟᓎ");
            panel2.Width = Chart.Width;
            panel2.Height = Chart.Height;
            // The inner panel must be the wrapper's first child, because ChartPanel reads
            // Controls[0].
            wrapper.Controls.Add(panel2);

            //Context menu on right click
            if (Chart.UI.ContextMenu.Enabled) 
            {
                panel2.Attributes[StringDecoder.Decode("ᓘᓗᓌᓘᓗᓝᓎᓡᓝᓖᓎᓗᓞ")] = this.GetPrefixedCallbackReference(StringDecoder.Decode("ᓌᓗᓝᓡ"), "").Replace(StringDecoder.Decode("ᒬᓑᓊᓛᓝᒬᒫᒗᓌᓊᓕᓕᒑ"), StringDecoder.Decode("ᓛᓎᓝᓞᓛᓗᒉᒬᓑᓊᓛᓝᒽᓘᓘᓕᓋᓊᓛᒗᓌᓊᓕᓕᒬᓗᓝᓡᒑ")).Replace(StringDecoder.Decode("ᒣᒣᒐ"), StringDecoder.Decode("ᒣᒣᒐᒔᒬᓑᓊᓛᓝᒬᒫᒗᓐᓎᓝᓁᓂᒑᓎᓟᓎᓗᓝᒕᒉᓝᓑᓒᓜᒒ"));
            }

            return wrapper;
        }

        /// <summary>
        /// Full page render: draws the image to a stream, registers it with the HTTP handler, adds
        /// the image, optional toolbar, image map and two fields to ChartPanel, then renders the
        /// wrapper.
        /// </summary>
        internal void RenderChart(HtmlTextWriter output)
        {
            string imgsrc = this.Chart.GetCurrentImageUrl();

            try
            {
                // Tracking starts before the image is drawn and stops after the image map is
                // built, so regions created in between are recorded. The finally block disables
                // tracking even on failure.
                _regions.StartRegionTracking();
                using (MemoryStream stream = new MemoryStream())
                {
                    this.Chart.Annotations.InternalUsage = true;

                    using (System.Drawing.Image chartImage = this.Chart.ChartPicture.GetImage(this.Chart.ImageResolution))
                    {
                        chartImage.Save(stream, ChartRenderingHelper.ToImageFormat(Chart.ImageType));
                    }
                    imgsrc = ChartHttpHandler.GetUrl(this.Chart, stream, Chart.ImageType, string.Empty);

                    this.Chart.Annotations.InternalUsage = false;
                }

                // Height is reduced for the image and again for the toolbar. ChartRenderingHelper
                // and the toolbar are not the only places that could read it, so the order
                // matters.
                ConsumeUnitHeight(Chart.Height); //reduce height for image

                if (Chart.UI.Toolbar.Enabled && !Chart.IsDesignMode())
                {
                    this.ChartPanel.Controls.Add(this.CreateResponseImage(imgsrc));

                    // Create toolbar
                    ChartToolbar toolbar = ChartToolbar.Create(this.Chart);

                    ConsumeUnitHeight(toolbar.Height);

                    this.ChartPanel.Controls.Add(toolbar);
                }
                else
                {
                    this.ChartPanel.Controls.Add(this.CreateResponseImage(imgsrc));
                }

                // Uses the same ClientID suffix as CreateResponseImage, so the image refers to
                // this map.
                ChartPanel.Controls.Add(new LiteralControl(Chart.GetHtmlImageMap(Chart.ClientID + StringDecoder.Decode("ᒲᓖᓊᓐᓎᒶᓊᓙ"))));

                _regions.StopRegionTracking();
                
                // The first field carries GetContentState under ClientID plus a suffix;
                // RenderCallbackContent reads that request key to detect state that was not
                // loaded. The second carries 1 or 0 for AJAXZoomEnabled.
                ChartPanel.Controls.Add(new LiteralControl(
                    string.Format(StringDecoder.Decode("ᒥᓒᓗᓙᓞᓝᒉᓒᓍᒦᒋᓤᒙᓦᒋᒉᓗᓊᓖᓎᒦᒋᓤᒙᓦᒋᒉᓝᓢᓙᓎᒦᒋᓑᓒᓍᓍᓎᓗᒋᒉᓟᓊᓕᓞᓎᒦᒋᓤᒚᓦᒋᒘᒧ"),
                    this.Chart.ClientID + StringDecoder.Decode("ᒿᒼᓝᓊᓝᓎ"), GetContentState().ToString())
                ));

                ChartPanel.Controls.Add(new LiteralControl(
                    string.Format(StringDecoder.Decode("ᒥᓒᓗᓙᓞᓝᒉᓒᓍᒦᒋᓤᒙᓦᒋᒉᓗᓊᓖᓎᒦᒋᓤᒙᓦᒋᒉᓝᓢᓙᓎᒦᒋᓑᓒᓍᓍᓎᓗᒋᒉᓟᓊᓕᓞᓎᒦᒋᓤᒚᓦᒋᒘᒧ"),
                    this.Chart.UniqueID + StringDecoder.Decode("ᒪᓓᓊᓡᒮᓗᓊᓋᓕᓎᓍ"), Chart.AJAXZoomEnabled ? 1 : 0)
                ));
                ChartRenderingHelper.InvokeCallbackForScripts(this.ChartControl, this.Chart, typeof(Chart), StringDecoder.Decode("ᒖᓒᓗᓕᓒᓗᓎᒖ"));

                this.ChartControl.RenderControl(output);
            }
            finally
            {
                _regions.DisableRegionTracking();
            }

            // Outside the finally block, so state is saved only after a render without exceptions.
            SaveStateIfNeeded();
        }

        /// <summary>
        /// Null-safe lookup; returns null without a container.
        /// </summary>
        internal object GetService(Type t)
        {
            if(this._service != null)
                return this._service.GetService(t);

            return null;
        }


        /// <summary>
        /// NaN until SaveZoomPosition has moved a view.
        /// </summary>
        internal double GetCurrentZoomPosition()
        {
            return this._newXPosition;
        }

        /// <summary>
        /// Works on the first chart area only. When the X axis is zoomed and has custom labels, it
        /// moves the view to the From value of the longest row-0 label and remembers the old
        /// position. Row-0 labels "Q1" (From 1), "March" (From 5) and "April" (From 9) give 5,
        /// because "April" is not strictly longer.
        /// </summary>
        internal void SaveZoomPosition()
        {
            this._xPosition = Double.NaN;

            if (Chart.ChartAreas.Count == 0)
                return;

            ChartArea area = Chart.ChartAreas[0];

            if (area.AxisX.View.IsZoomed && area.AxisX.CustomLabels.Count > 0)
            {
                double middleXPosition = Double.NaN;

                int maxLabelLength = -1;

                area.AxisX.View.CalculateCustomLabelsIndexes();
                foreach (CustomLabel label in area.AxisX.CustomLabels)
                {
                    if (label.RowIndex == 0 && label.Text.Length > maxLabelLength)
                    {
                        maxLabelLength = label.Text.Length;
                        middleXPosition = label.From;
                    }
                }
                if (!Double.IsNaN(middleXPosition))
                {
                    this._xPosition = area.AxisX.View.Position;

                    area.AxisX.View.Position = middleXPosition;

                    this._newXPosition = middleXPosition;
                }
            }
        }

        /// <summary>
        /// Pairs with SaveZoomPosition: it puts back the remembered position once, and a NaN marker
        /// makes it do nothing.
        /// </summary>
        internal void RestoreZoomPosition()
        {
            if (Chart.ChartAreas.Count == 0)
            {
                this._xPosition = Double.NaN;
                return;
            }

            ChartArea area = Chart.ChartAreas[0];

            if (!Double.IsNaN(this._xPosition))
            {
                area.AxisX.View.Position = this._xPosition;
                this._xPosition = Double.NaN;
            }
        }
#endregion


#region Callback & Session Management

        /// <summary>
        /// Builds the callback response: routes the command, raises OnCallback, optionally renders
        /// a new image, saves state, then writes every queued entry and resets the per-callback
        /// state.
        /// </summary>
        internal string RenderCallbackContent() 
        {
            bool forceUpdate = false;

            isRendering = true;

            // Writes resolved value types into Auto series. ResetValueTypesToAuto undoes this
            // before saving, unless saving is suppressed.
            ApplyAutoValueTypes();

            // The request posted a state value other than None, but nothing was loaded. A script
            // entry is queued, saving and the image are suppressed, and the command handlers and
            // toolbar updates are skipped.
            if (!_isLoaded && Chart.Page != null && Chart.Page.IsCallback && Page.Request[Chart.ClientID + StringDecoder.Decode("ᒿᒼᓝᓊᓝᓎ")] != CallbackStateContent.None.ToString() && Page.Request[Chart.ClientID + StringDecoder.Decode("ᒿᒼᓝᓊᓝᓎ")] != null)
            {
                AddCallbackOutput(StringDecoder.Decode("ᓓᓊᓟᓊᓜᓌᓛᓒᓙᓝ"), StringDecoder.Decode("ᒬᓑᓊᓛᓝᒬᒫᒗᓛᓎᓏᓛᓎᓜᓑᒹᓊᓐᓎᒑᒒᒤ"));
                _forceSaveState = true;
                _isContentUpdated = false;
                forceUpdate = true;
            }
            else if (EventArguments.CommandName.StartsWith(CommandPrefix))
            {
                this.HandleCallbackCommand();
            }
            else
            {
                this.Chart.OnCommandExecuted(EventArguments);
            }

            // Raised for every callback after routing, so handlers of this event see the flags the
            // chain set.
            this.Chart.OnCallback(EventArguments);

            if(!forceUpdate)
                //Update clients
                Chart.UI.Toolbar.SendCallbackUpdates( GetToolbarClientIds() );
            
            using (StringHtmlWriter output = new StringHtmlWriter())
            {
                // Despite its name, true means an entry has already been written, so the separator
                // goes before every entry except the first.
                bool first = false;
                if (_isContentUpdated)
                {
                    // Height is reduced before rendering the image, as in RenderChart.
                    this.ConsumeUnitHeight(Chart.Height); //reduce height for image
                    try
                    {
                        Regions.StartRegionTracking();

                        //Get image
                        string imgsrc = string.Empty;
                        using (MemoryStream stream = new MemoryStream())
                        {
                            Chart.Annotations.InternalUsage = true;
                            
                            using (System.Drawing.Image chartImage = Chart.ChartPicture.GetImage(Chart.ImageResolution))
                            {
                                chartImage.Save(stream, ChartRenderingHelper.ToImageFormat(Chart.ImageType));
                            }
                            imgsrc = ChartHttpHandler.GetUrl(this.Chart, stream, Chart.ImageType, string.Empty);

                            Chart.Annotations.InternalUsage = false;
                        }

                        //image
                        System.Web.UI.WebControls.WebControl image = new System.Web.UI.WebControls.WebControl(HtmlTextWriterTag.Span);
                        // The image is sent as a span carrying the image URL and size. It forms
                        // the first entry, keyed by ClientID, with the image map inside the same
                        // entry.
                        image.Attributes[StringDecoder.Decode("ᓜᓛᓌ")] = imgsrc;
                        image.Style[HtmlTextWriterStyle.Width] = Chart.Width.ToString();
                        image.Style[HtmlTextWriterStyle.Height] = Chart.Height.ToString();
                        output.Write(StringDecoder.Decode("ᓄ") + Chart.ClientID + StringDecoder.Decode("ᒣᓄᒊ"));
                        image.RenderControl(output);

                        // imagemap
                        output.Write(Chart.GetHtmlImageMap(Chart.ClientID + StringDecoder.Decode("ᒲᓖᓊᓐᓎᒶᓊᓙ")));
                        output.Write(StringDecoder.Decode("ᒊᓆᓆ"));

                        // With the toolbar enabled, its HTML is queued under its ClientID;
                        // otherwise a formatted placeholder is queued under ClientID plus a
                        // suffix.
                        if (Chart.UI.Toolbar.Enabled)
                        {
                            ChartToolbar toolbar = ChartToolbar.Create(this.Chart);

                            this.ConsumeUnitHeight(toolbar.Height);
                            AddControlOutput(toolbar);
                        }
                        else
                        {
                            AddCallbackOutput(Chart.ClientID + StringDecoder.Decode("ᒽᓘᓘᓕᓋᓊᓛ"), string.Format(StringDecoder.Decode("ᒥᓍᓒᓟᒉᒲᒭᒦᓤᒙᓦᒧᒥᒘᓍᓒᓟᒧ"), Chart.ClientID + StringDecoder.Decode("ᒽᓘᓘᓕᓋᓊᓛ")));
                        }

                        // Child controls collected during rendering are cleared before tracking
                        // stops.
                        _regions.Container.RenderingControl.Controls.Clear();
                        _regions.StopRegionTracking();
                    }
                    finally
                    {
                        _regions.DisableRegionTracking();
                    }
                    first = true; //rendering is going on
                }
                // When saving is suppressed, value types stay as ApplyAutoValueTypes set them and
                // no save happens.
                if (!_forceSaveState)
                {
                    ResetValueTypesToAuto();

                    SaveStateIfNeeded();
                }
                // Queued last, so the client always receives the state content in effect for this
                // response.
                this.AddCallbackOutput(this.Chart.ClientID + StringDecoder.Decode("ᒿᒼᓝᓊᓝᓎ"), GetContentState().ToString());
                // Two passes: every non-script entry first, then every script entry, each pass
                // keeping insertion order.
                foreach (KeyValuePair<string, string> tempCollection in _output)
                {
                    if (tempCollection.Key != StringDecoder.Decode("ᓓᓊᓟᓊᓜᓌᓛᓒᓙᓝ"))
                    {
                        if (first) output.Write(StringDecoder.Decode("ᒗ"));
                        output.Write(StringDecoder.Decode("ᓄ") + tempCollection.Key + StringDecoder.Decode("ᒣᓄᒊ") + tempCollection.Value + StringDecoder.Decode("ᒊᓆᓆ"));
                        first = true;
                    }
                }
                foreach (KeyValuePair<string, string> tempCollection in _output)
                {
                    if (tempCollection.Key == StringDecoder.Decode("ᓓᓊᓟᓊᓜᓌᓛᓒᓙᓝ"))
                    {
                        if (first) output.Write(StringDecoder.Decode("ᒗ"));
                        output.Write(StringDecoder.Decode("ᓄ") + tempCollection.Key + StringDecoder.Decode("ᒣᓄᒊ") + tempCollection.Value + StringDecoder.Decode("ᒊᓆᓆ"));
                        first = true;
                    }
                }

                //Perform cleanup
                _output.Clear();
                
                // Resets the flag so the next callback renders an image unless a handler says
                // otherwise. _forceSaveState is not reset here.
                _isContentUpdated = true;

                isRendering = false;

                //return stream 
                return output.ToString();
            }
        }

        
        /// <summary>
        /// Receives a command and executes standard Chart processing server side logic
        /// </summary>
        /// <param name="request"></param>
        internal void SetCommand(string request)
        {
            //Construct command args
            string[] args = request.Split( new string[] { StringDecoder.Decode("ᒣᒣ") } , System.StringSplitOptions.RemoveEmptyEntries);

            if (args.Length > 1)
                _commandEventArgs = new CommandEventArgs(args[0], args[1]);
            else if (args.Length > 0)
                _commandEventArgs = new CommandEventArgs(args[0], string.Empty);
            else
                _commandEventArgs = new CommandEventArgs(request, string.Empty);

            // The toolbar item snapshot is taken after the arguments are set.
            Chart.UI.Toolbar.TakeItemSnapshot();
        }

        /// <summary>
        /// Auto resolves to All when a client feature is active, else to SeriesDataOnly when the
        /// chart has series data, else to None. Explicit values are returned unchanged.
        /// </summary>
        internal CallbackStateContent GetContentState()
        {
            if (_callbackStateContent == CallbackStateContent.Auto)
            {
                if (HasClientFeatures)
                    return CallbackStateContent.All;

                if (Chart.HasSeriesData)
                    return CallbackStateContent.SeriesDataOnly;

                return CallbackStateContent.None;
            }
            return _callbackStateContent;
        }

        /// <summary>
        /// Loads only on postbacks with a session that is not new, and never in design mode.
        /// </summary>
        internal void LoadStateOnPostBack()
        {
            if (Chart.IsDesignMode())
                return;

            if (Chart.Page != null && Chart.Page.IsPostBack && HttpContext.Current.Session != null && !Chart.Page.Session.IsNewSession)
                LoadStateIfNeeded();
        }

        /// <summary>
        /// Removes the saved state unless the chart keeps session state.
        /// </summary>
        internal void RemoveSessionState()
        {
            if (Chart.IsDesignMode())
                return;

            if (Chart.Page != null && HttpContext.Current.Session != null && !Chart.KeepsSessionState())
                HttpContext.Current.Session.Remove(SessionKey);
        }

        internal bool HasChartStateData()
        {
            return _hasStateData;
        }

        internal bool IsStateSaved()
        {
            return _forceSaveStateSet;
        }

        /// <summary>
        /// forceLoad bypasses both the loaded check and the callback-target check. The session
        /// bytes may be missing, and OnLoadState handlers can adjust the data before
        /// ApplyLoadedState applies it. Without an HttpContext, it only returns the current flag.
        /// </summary>
        internal bool LoadState(bool forceLoad)
        {
            if (HttpContext.Current != null)
            {
                if (forceLoad || (!_isLoaded && IsCallbackTarget()))
                {
                    LoadStateEventArgs e = new LoadStateEventArgs(Chart);

                    if(HttpContext.Current.Session != null)
                        e.FromByteArray(HttpContext.Current.Session[SessionKey] as byte[]);

                    Chart.OnLoadState(e);

                    ApplyLoadedState(e);
                }
            }

            return _isLoaded;
        }

        public bool LoadCallbackState()
        {
            return LoadState(true);
        }

        internal bool LoadStateIfNeeded()
        {
            return LoadState(false);
        }

        public void SaveCallbackState()
        {
            SaveState(true);
        }

        internal void SaveStateIfNeeded()
        {
            SaveState(false);
        }


        /// <summary>
        /// A forced save always runs when a page exists. A non-forced save runs once, and only when
        /// saving is not suppressed.
        /// </summary>
        internal void SaveState(bool forceSave) 
        {
            if (Page != null)
            {
                if (forceSave || (!_forceSaveState && !_forceSaveStateSet))
                {
                    SaveStateEventArgs e = new SaveStateEventArgs(Chart, false, false);
                    CallbackStateContent content = this.GetContentState();

                    //Determine content parts which will be serialized
                    switch (content)
                    {
                        // SeriesDataOnly cancels the state part, ChartStateOnly cancels the data
                        // part and None cancels both. All leaves both parts.
                        case CallbackStateContent.SeriesDataOnly:
                            e.CancelSaveState = true;
                            break;
                        case CallbackStateContent.ChartStateOnly:
                            e.CancelSaveData = true;
                            break;
                        case CallbackStateContent.None:
                            e.CancelSaveData = true;
                            e.CancelSaveState = true;
                            break;
                    }

                    // Handlers may change the cancel flags. The session is written only if at
                    // least one part is still wanted, so with both cancelled the previous session
                    // value stays.
                    Chart.OnSaveState(e);

                    //Save ...
                    if ((!e.CancelSaveData || !e.CancelSaveState) && HttpContext.Current != null && HttpContext.Current.Session != null)
                        HttpContext.Current.Session[SessionKey] = e.ToByteArray();

                    // Set even when nothing was written, which blocks later non-forced saves.
                    _forceSaveStateSet = true;
                }
            }
        }

        /// <summary>
        /// Reverses only the series that ApplyAutoValueTypes changed. Clearing the flags makes a
        /// second call do nothing.
        /// </summary>
        internal void ResetValueTypesToAuto()
        {
            foreach (Series p in Chart.Series)
            {
                if (p._setXAuto)
                {
                    p.XValueType = ChartValueTypes.Auto;
                    p._setXAuto = false;
                }
                if (p._setYAuto)
                {
                    p.YValueType = ChartValueTypes.Auto;
                    p._setYAuto = false;
                }
            }
        }

        /// <summary>
        /// Touches a series only where the public type is Auto and the internal type is resolved,
        /// flagging each change for ResetValueTypesToAuto.
        /// </summary>
        internal void ApplyAutoValueTypes() 
        {
            foreach (Series p in Chart.Series)
            {
                if (p.XValueType == ChartValueTypes.Auto && p.XValueTypeInternal != ChartValueTypes.Auto)
                {
                    p.XValueType = p.XValueTypeInternal;
                    p._setXAuto = true;
                }
                if (p.YValueType == ChartValueTypes.Auto && p.YValueTypeInternal != ChartValueTypes.Auto)
                {
                    p.YValueType = p.YValueTypeInternal;
                    p._setYAuto = true;
                }
            }
        }


        /// <summary>
        /// Removes the custom labels that are not marked for serialization from all axes.
        /// </summary>
        internal void RemoveCancelledCustomLabels() 
        {
            foreach (ChartArea ca in Chart.ChartAreas)
            {
                foreach (Axis axis in ca.Axes)
                {
                    // Labels are collected first and removed afterwards, so the collection is not
                    // modified while it is being enumerated.
                    System.Collections.ArrayList list = new System.Collections.ArrayList();
                    foreach (CustomLabel label in axis.CustomLabels)
                    {
                        if (!label._serialize)
                            list.Add(label);
                    }

                    foreach (object label in list)
                    {
                        axis.CustomLabels.Remove(label);
                    }
                }
            }
        }


        /// <summary>
        /// Temporarily forces full binary serialization with the shared exclusion list. First holds
        /// the serialized bytes and Second the formula data. The finally block restores all four
        /// serializer settings even if saving throws.
        /// </summary>
        internal Pair SerializeChartState()
        {
            ChartSerializer serializer = this.Chart.Serializer;

            SerializationContent storedContentSetup = serializer.Content;
            string storedSerializableContent = serializer.SerializableContent;
            string storedNonSerializableContent = serializer.NonSerializableContent;
            SerializationFormat storedFormat = serializer.Format;

            serializer.Content = SerializationContent.All;
            serializer.Format = SerializationFormat.Binary;
            serializer.NonSerializableContent = this.GetNonSerializableContent();
            try
            {
                Pair data = new Pair();

                // These steps change the live chart before saving: map areas are prepared,
                // unserialized custom labels are removed and flagged value types return to Auto.
                this.Chart.MapAreas.PreRender();
                
                this.RemoveCancelledCustomLabels();
                this.ResetValueTypesToAuto();
                using (MemoryStream stream = new MemoryStream())
                {
                    serializer.Save(stream);
                    data.First = stream.ToArray(); 
                }
                data.Second = Chart.UI.SeriesFormulaRegistry.GetFormulaData();

                return data;
            }
            finally
            {
                serializer.Content = storedContentSetup;
                serializer.SerializableContent = storedSerializableContent;
                serializer.NonSerializableContent = storedNonSerializableContent;
                serializer.Format = storedFormat;
            }
        }

        internal byte[] SerializeChartData()
        {
            return ChartRenderingHelper.SerializeChartSeries(this.Chart);
        }

        /// <summary>
        /// Restores chart state from a Pair. It loads with the chart's ViewStateContent instead of
        /// All and skips a null First. Series data is deserialized separately.
        /// </summary>
        internal void ApplyLoadedState(LoadStateEventArgs e)
        {
            if (e.ChartState is Pair)
            {
                ChartSerializer serializer = this.Chart.Serializer;
                Pair data = e.ChartState as Pair;

                SerializationContent storedContentSetup = serializer.Content;
                string storedSerializableContent = serializer.SerializableContent;
                string storedNonSerializableContent = serializer.NonSerializableContent;
                SerializationFormat storedFormat = serializer.Format;

                serializer.Content = Chart.ViewStateContent;
                serializer.Format = SerializationFormat.Binary;
                serializer.NonSerializableContent = this.GetNonSerializableContent();
                try
                {
                    //Load state
                    if (data.First != null)
                    {
                        using (MemoryStream stream = new MemoryStream((byte[])data.First))
                        {
                            serializer.Load(stream);
                        }
                    }
                    if (data.Second != null)
                        Chart.UI.SeriesFormulaRegistry.SetFormulaData((string[])data.Second);
                }
                finally
                {
                    serializer.Content = storedContentSetup;
                    serializer.SerializableContent = storedSerializableContent;
                    serializer.NonSerializableContent = storedNonSerializableContent;
                    serializer.Format = storedFormat;
                }
            }

            if (e.ChartData != null)
                ChartRenderingHelper.DeserializeChartSeries(this.Chart, (byte[])e.ChartData);

            // Runs on every load, even an empty one, and marks the manager as loaded.
            Chart.ReinitializeControls();

            this._isLoaded = true;

            // False when the load produced neither state nor data.
            this._hasStateData = e.ChartState != null || e.ChartData != null;
        }

        /// <summary>
        /// Formats the hash code of the chart's full type name, a separator and its UniqueID.
        /// Without a chart, it returns an empty string.
        /// </summary>
        internal string BuildSessionKey()
        {
            // Create session key
            if (Chart != null)
                return string.Format(StringDecoder.Decode("ᓤᒙᒣᓁᓦ"), ( Chart.GetType().FullName + StringDecoder.Decode("ᒍ") + Chart.UniqueID ).GetHashCode());

            return string.Empty;
        }


        /// <summary>
        /// Builds the key used by the state formatter.
        /// </summary>
        private byte[] GenerateUniqueIDHash()
        {
            if (_uniqueIDHash == null)
            {
                if (this.Page == null)
                    return null;

                // Hash codes are taken ignoring case. The int addition wraps silently on overflow
                // in the default unchecked context.
                int hashcode = StringComparer.InvariantCultureIgnoreCase.GetHashCode(Page.TemplateSourceDirectory);
                hashcode += StringComparer.InvariantCultureIgnoreCase.GetHashCode(Page.GetType().Name);
                string viewStateUserKey = Page.ViewStateUserKey;
                if (viewStateUserKey != null)
                {
                    int length = Encoding.Unicode.GetByteCount(viewStateUserKey);
                    _uniqueIDHash = new byte[length + 4];
                    Encoding.Unicode.GetBytes(viewStateUserKey, 0, viewStateUserKey.Length, _uniqueIDHash, 4);
                }
                else
                    _uniqueIDHash = new byte[4];

                _uniqueIDHash[0] = (byte)hashcode;
                _uniqueIDHash[1] = (byte)(hashcode >> 8);
                _uniqueIDHash[2] = (byte)(hashcode >> 16);
                _uniqueIDHash[3] = (byte)(hashcode >> 24);
            }
            return _uniqueIDHash;
        }


        /// <summary>
        /// Created once with MAC checking enabled and the page-derived key. A formatter created
        /// while the key was null keeps that null key.
        /// </summary>
        internal LosFormatter LosFormatter
        {
            get
            {
                if (_formatter == null)
                    _formatter = new LosFormatter(true, GenerateUniqueIDHash());

                return _formatter;
            }

        }

        /// <summary>
        /// True unless this is a POST callback whose request field for the callback target differs
        /// from this chart's UniqueID, so non-callback requests always count as targeting this
        /// chart.
        /// </summary>
        internal bool IsCallbackTarget()
        {
            bool result = true;
            if (Page != null && Page.IsCallback && Page.Request.HttpMethod == "POST")
            {
                result = String.Compare(Page.Request[StringDecoder.Decode("ᓈᓈᒬᒪᒵᒵᒫᒪᒬᒴᒲᒭ")], Chart.UniqueID) == 0;
            }
            return result;
        }

#endregion


        /// <summary>
        /// Marks internal command names. RenderCallbackContent checks it case-sensitively with
        /// StartsWith, while the handlers compare full names ignoring case.
        /// </summary>
        internal static string CommandPrefix = StringDecoder.Decode("ᓤᓍᓜᓒᓦᒖ");

        /// <summary>
        /// Parsed callback query: command, context menu dialog flag, arguments and point.
        /// </summary>
        internal class CallbackQuery
        {
            #region Private members

            // Is Context Menu Dialog
            bool _isContextMenuDialog = false;

            // Command
            string _commandName = string.Empty;

            // Command arguments
            string _argument = string.Empty;
            
            // Additional point parameter
            Point _pointParameter = Point.Empty;

            #endregion Private members

            #region Constructors

            /// <summary>
            /// A query with either separator is split first on the second separator, where the
            /// second non-empty part becomes the argument. The first part is then split on the
            /// first separator into command name, context-menu flag and an "x,y" point. A query
            /// without separators is read as a point only, leaving the command empty.
            /// </summary>
            internal CallbackQuery(string query)
            {
                if (query.Contains(StringDecoder.Decode("ᒩ")) || query.Contains(StringDecoder.Decode("ᓧᓧ")))
                {
                    string[] args;
                    args = query.Split(new string[] { StringDecoder.Decode("ᓧᓧ") }, System.StringSplitOptions.RemoveEmptyEntries);

                    // Empty parts are removed, so a query beginning with the separator shifts the
                    // argument into the first slot. A query made only of separators leaves no
                    // parts, and reading args[0] then throws.
                    if (args.Length > 1)
                        _argument = args[1];

                    args = args[0].Split(new string[] { StringDecoder.Decode("ᒩ") }, System.StringSplitOptions.RemoveEmptyEntries);
                    if (args.Length > 0)
                    {
                        _commandName = args[0];
                        // TryParse sets the flag to false on text it cannot parse.
                        if (args.Length > 1)
                            bool.TryParse(args[1], out _isContextMenuDialog);

                        if (args.Length > 2)
                        {
                            this.ParsePointObject(args[2]);
                        }
                    }
                }
                else
                    this.ParsePointObject(query);
            }

            /// <summary>
            /// Parses the point of the click from the query.
            /// </summary>
            /// <param name="query"></param>
            private void ParsePointObject(string query)
            {
                // Unlike the outer ParsePointObject, malformed input is ignored and leaves the
                // point as Point.Empty, which the callers treat as no point.
                string[] parts = query.Split(',');

                if (parts.Length == 2)
                {
                    int x, y;
                    if (int.TryParse(parts[0], out x) && int.TryParse(parts[1], out y))
                    {
                        _pointParameter.X = x;
                        _pointParameter.Y = y;
                    }
                }
            }
            #endregion constructors

            #region Accessor methods

            /// <summary>
            /// Gets the Command
            /// </summary>
            public string Command
            {
                get
                {
                    return _commandName;
                }
                set
                {
                    _commandName = value;
                }
            }

            /// <summary>
            /// Gets whether is the Context Menu Dialog
            /// </summary>
            public bool IsContextMenuDialog
            {
                get
                {
                    return _isContextMenuDialog;
                }
                set
                {
                    _isContextMenuDialog = value;
                }
            }

            /// <summary>
            /// Gets the Command Arguments
            /// </summary>
            public string Args
            {
                get
                {
                    return _argument;
                }
                set
                {
                    _argument = value;
                }
            }

            /// <summary>
            /// Gets the Location of the Click or Right Click
            /// </summary>
            /// <returns>Location</returns>
            public Point GetPointParam()
            {
                // Point is a struct, so callers get a copy and cannot change the stored point
                // through it.
                return _pointParameter;
            }

            /// <summary>
            /// Sets the Location of the Click or Right Click
            /// </summary>
            /// <param name="val">Location</param>
            public void SetPointParam(Point val)
            {
                _pointParameter = val;
            }

            #endregion Accessor methods
        }
    }
}
