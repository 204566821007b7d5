using System;
using System.Drawing.Design;
using System.Collections;
using System.Data;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Web.UI.Design;

namespace Dundas.Charting.WebControl.Ajax
{
    /// <summary>
    /// Chart toolbar design-time control designer.
    /// </summary>
    internal class ChartToolbarDesigner : System.Web.UI.Design.ControlDesigner
    {
        #region " Private properties "
        private IComponentChangeService changeService;
        private IDesignerHost designerHost;

        /// <summary>
        /// Chart to associate with
        /// </summary>
        private string ChartID
        {
            // When the component has no ChartID property, the getter returns an empty string and
            // the setter does nothing.
            get
            {
                // Lookup property descriptor-object
                PropertyDescriptor descriptor = TypeDescriptor.GetProperties(Component).Find("ChartID", true);

                // Returns property descriptor-value
                if (descriptor != null)
                {
                    // A null property value is returned as null, not as an empty string.
                    return (string)descriptor.GetValue(Component);
                }
                return "";
            }
            set
            {
                // Lookup property descriptor-object
                PropertyDescriptor descriptor = TypeDescriptor.GetProperties(Component).Find("ChartID", true);

                // Sets value of property descriptor object
                if (descriptor != null)
                {
                    descriptor.SetValue(Component, value);
                }
            }
        }

        #endregion

        #region " Static methods "

        /// <summary>
        /// Get the name of the chart type.
        /// </summary>
        /// <returns>Chart type name.</returns>
        internal static string GetChartTypeName()
        {
            // This is the name without its namespace, and it is the only thing used to recognise
            // chart components.
            return typeof(Dundas.Charting.WebControl.Chart).Name;
        }

        #endregion

        #region " ControlDesigner overrides "

        /// <summary>
        /// Initializes the designer object.
        /// </summary>
        /// <param name="component">Chart to associate with design-time representation.</param>
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);

            // Initialize can run more than once, so handlers on any earlier service are detached
            // first; otherwise each event would reach this designer twice.
            if (changeService != null)
            {
                changeService.ComponentRemoved -= this.OnComponentRemoved;
                changeService.ComponentRename -= this.OnComponentRename;
                changeService.ComponentAdded -= this.OnComponentAdded;
                changeService = null;
            }
            
            // A component without a site is not on a design surface, so no services are looked up
            // and no events are wired.
            if (component.Site != null)
            {

                changeService = (IComponentChangeService)component.Site.GetService(typeof(IComponentChangeService));
                designerHost = (IDesignerHost)component.Site.GetService(typeof(IDesignerHost));
            }

            if (changeService != null)
            {
                changeService.ComponentRemoved += new System.ComponentModel.Design.ComponentEventHandler(this.OnComponentRemoved);
                changeService.ComponentAdded += new System.ComponentModel.Design.ComponentEventHandler(this.OnComponentAdded);
                changeService.ComponentRename += new System.ComponentModel.Design.ComponentRenameEventHandler(this.OnComponentRename);
            }
        }

        /// <summary>
        /// Releases the resources associated with this designer object.
        /// </summary>
        /// <param name="disposing">Whether the managed resources are being released.</param>
        protected override void Dispose(bool disposing)
        {
            // The handlers are detached before the base dispose runs, so the service no longer
            // calls into this designer afterwards.
            if (changeService != null)
            {
                changeService.ComponentRemoved -= this.OnComponentRemoved;
                changeService.ComponentRename -= this.OnComponentRename;
                changeService.ComponentAdded -= this.OnComponentAdded;
                changeService = null;
            }

            base.Dispose(disposing);
        }
        #endregion

        #region " Code lifetime events"

        /// <summary>
        /// Marks the designer as changed once the host has finished loading,
        /// if a chart is set.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnHostLoadComplete(object sender, System.EventArgs e)
        {
            // Nothing is marked changed when no chart is linked.
            if (!String.IsNullOrEmpty(this.ChartID))
            {
                this.IsDirty = true;
                this.RaiseComponentChanging(null);
                this.RaiseComponentChanged(null, null, null);
            }
        }

        /// <summary>
        /// Link the added chart to the toolbar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="ce"></param>
        private void OnComponentAdded(object sender, ComponentEventArgs ce)
        {
            // Linking happens only while the host is loading, which restores the Chart reference
            // as the page is rebuilt; a chart the user adds later is not linked here.
            if (Component != null && designerHost != null && designerHost.Loading == true)
            {
                // If it is the associated Chart - link it to the toolbar
                string chartName = GetChartTypeName();
                // Only the simple class name is compared, so any component whose class is named
                // Chart matches, whatever its namespace.
                if (ce.Component.GetType().Name.Equals(chartName) && ce.Component.Site.Name == this.ChartID)
                {
                    // The Chart reference is set only on a ChartToolbar; the design-time HTML is
                    // refreshed in either case.
                    if (Component is ChartToolbar)
                    {
                        ((ChartToolbar)Component).Chart = ce.Component as Dundas.Charting.WebControl.Chart;
                    }

                    this.UpdateDesignTimeHtml();
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Clear the chart reference when the chart is removed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="ce"></param>
        private void OnComponentRemoved(object sender, ComponentEventArgs ce)
        {
            if (Component != null)
            {
                // If it is the associated Chart - clear the reference
                string chartName = GetChartTypeName();
                // Only removing the linked chart clears ChartID; removing any other component
                // leaves it as it is.
                if (ce.Component.GetType().Name.Equals(chartName) && ce.Component.Site.Name == this.ChartID)
                {
                    // Chart being removed - update the ChartID property in the design-time control
                    this.ChartID = string.Empty;
                    // A null member in the changing and changed calls marks the whole control as
                    // changed, so the host persists the cleared ChartID.
                    this.IsDirty = true;
                    this.RaiseComponentChanging(null);
                    this.RaiseComponentChanged(null, null, null);
                }
            }
        }

        /// <summary>
        /// Rename the chart
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="ce"></param>
        private void OnComponentRename(object sender, ComponentRenameEventArgs ce)
        {
            // The component type is not checked, so any component renamed away from the current
            // ChartID carries the link to its new name.
            if (Component != null && ce.OldName == this.ChartID)
            {
                // Change ChartID to new name
                this.ChartID = ce.NewName;
                this.IsDirty = true;
                this.RaiseComponentChanging(null);
                this.RaiseComponentChanged(null, null, null);
            }
        }
        #endregion

        #region " Public methods"



        /// <summary>
        /// Set the designer as dirty.
        /// </summary>
        internal void SetDirty()
        {
            // Set the design time html to dirty in case there is a change in the layout.
            this.IsDirty = true;
            // RaiseComponentChanging - called before the change is made
            this.RaiseComponentChanging(null);
            // RaiseComponentChanged - called after the change is made
            // both event args are null
            this.RaiseComponentChanged(null, null, null);
        }
        #endregion
    }
    /// <summary>
    /// Provides the names of the charts in the container.
    /// </summary>
    internal class ChartNameConverter : StringConverter
    {
        #region " StringConverter overrides"

        /// <summary>
        /// Gets a value indicating that the collection of available names is limited to the values found on the GetStandardValues() method, 
        /// and that no custom entries are allowed.
        /// </summary>
        /// <param name="context">Context that can be used to gain access to associated and properties services.</param>
        /// <returns>True always, indicating that no custom entries are allowed.</returns>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // The editor offers only the listed names; typed text that is not in the list is not
            // accepted.
            return true;
        }

        /// <summary>
        /// Returns a value indicating that the GetStandardValues() method can be used to get a list of available names.
        /// </summary>
        /// <param name="context">Context that can be used to gain access to associated and properties services.</param>
        /// <returns>True.</returns>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Returns a collection of available named values.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <returns>A StandardValuesCollection that can be used to extract the available named values.</returns>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            ArrayList charts = new ArrayList();

            // Lookup for charts in the container
            string chartClassName = ChartToolbarDesigner.GetChartTypeName();

            // Without a context, the list holds only "NotSet".
            if (context != null)
            {
                foreach (IComponent component in context.Container.Components)
                {
                    // A component without a site has no name to offer, so it is skipped.
                    if (component.GetType().Name.Equals(chartClassName) && component.Site != null)
                    {
                        charts.Add(component.Site.Name);
                    }
                }
            }
            // "NotSet" is always last and always present, so there is an entry to pick even when
            // the page has no charts.
            charts.Add("NotSet");

            // Return the collection as a StandardValuesCollection
            return new StandardValuesCollection(charts);
        }

        #endregion
    }
}
