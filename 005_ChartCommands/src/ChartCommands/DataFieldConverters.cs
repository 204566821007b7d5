/*
 * Design-time support for choosing data-source field names for chart properties.
 * ChartFieldConverter finds the chart component behind a type descriptor context. It then asks
 * that component's DataBoundControlDesigner for schema fields, falling back to the fields of the
 * resolved data source. Its IsApplicable hooks filter the names, and NonStringFieldConverter uses
 * them to drop string-typed fields. SeriesFieldsEditor finds the ChartImage service through a
 * series or chart and shows a FieldCheckList drop-down through IWindowsFormsEditorService,
 * returning the checked names as the new value. ContextFieldsEditor swaps in
 * ContextFieldCheckList, and DescriptorContextWrapper forwards everything to an inner context
 * except Instance, which it replaces.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Reflection;
using System.Data;
using System.Resources;

using Dundas.Charting.WebControl;
using Dundas.Charting.WebControl.Design;

using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;

#endregion

namespace ChartCommands
{
    #region DescriptorContextWrapper class

    /// <summary>
    /// Provides information about the context in relation to where a component's <see cref="PropertyDescriptor" /> is located. 
    /// </summary>
    internal class DescriptorContextWrapper : ITypeDescriptorContext, IServiceProvider
    {
        private ITypeDescriptorContext inner;
        /// <summary>
        /// Reported as the context's Instance in place of the inner context's own instance.
        /// </summary>
        private object instance;
        /// <summary>
        /// Initializes a new instance of the DescriptorContextWrapper class. 
        /// </summary>
        /// <param name="context">The type descriptor context that acts as the container and provides extent information. </param>
        /// <param name="instance">The instance containing the object to be edited as a value type. </param>
        internal DescriptorContextWrapper(ITypeDescriptorContext context, object instance)
        {
            // The inner context must be non-null, since every member except Instance dereferences
            // it.
            this.inner = context;
            this.instance = instance;
        }

        IContainer ITypeDescriptorContext.Container
        {
            get
            {
                return this.inner.Container;
            }
        }

        /// <summary>
        /// The only member not forwarded, so converters and editors see the substituted object
        /// while container, services and change notifications still come from the inner context.
        /// </summary>
        object ITypeDescriptorContext.Instance
        {
            get
            {
                return this.instance;
            }
        }

        void ITypeDescriptorContext.OnComponentChanged()
        {
            this.inner.OnComponentChanged();
        }

        bool ITypeDescriptorContext.OnComponentChanging()
        {
            return this.inner.OnComponentChanging();
        }

        PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
        {
            get
            {
                return this.inner.PropertyDescriptor;
            }
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            return this.inner.GetService(serviceType);
        }
    }
    #endregion // DescriptorContextWrapper class

    #region ChartFieldConverter class

    internal class ChartFieldConverter : System.Web.UI.Design.DataFieldConverter
    {
        #region Constructors and Destructor
        
        internal ChartFieldConverter()
        {
        }
        #endregion

        #region Implementation

        private static IComponent GetComponent(ITypeDescriptorContext context)
        {
            return FindComponent(context);
        }

        /// <summary>
        /// Checks are tried in order and the first match wins: the instance itself if it is a
        /// component, then the component of a ChartActionList. Otherwise it looks for a service
        /// container: the instance itself, a Series' site, or the site of the first element of an
        /// array whose first element is a Series. Other elements are not looked at. It returns null
        /// when the context or its instance is null or no chart service is found.
        /// </summary>
        internal static IComponent FindComponent(ITypeDescriptorContext context)
        {
            IComponent component = null;
            IServiceContainer serv = null;
            if ((context != null) && (context.Instance != null)) 
            {
                if (context.Instance is IComponent) 
                {
                    return context.Instance as IComponent;
                }
                
                if (context.Instance is ChartActionList)
                {
                    return ((ChartActionList)context.Instance).Component;
                }

                serv = context.Instance as IServiceContainer;
                if (serv == null)
                {
                    // allow field names to be set on Series member also
                    if (context.Instance is Series)
                    {
                        serv = ((Series)context.Instance).Site;
                    }
                    else if (context.Instance is Array)
                    {
                        // as well as array of series
                        Array seriesArray = (Array)context.Instance;
                        if (seriesArray.Length > 0 && seriesArray.GetValue(0) is Series)
                        {
                            serv = ((Series)seriesArray.GetValue(0)).Site;
                        }
                    }
                }
                if (serv != null)
                {
                    // The chart is obtained as a service of the container rather than from the
                    // instance itself.
                    component = serv.GetService(typeof(Chart)) as IComponent;
                }
            }
            return component;
        }

        /// <summary>
        /// Filter hooks for schema fields and data-source properties; the base accepts every field.
        /// </summary>
        protected virtual bool IsApplicable(IDataSourceFieldSchema shema) 
        {         
            return true; 
        }

        protected virtual bool IsApplicable(PropertyDescriptor descriptor) 
        { 
            return true; 
        }

        /// <summary>
        /// Tries the designer's data source view schema first and falls back to the fields of the
        /// resolved data source only when the schema gave no array at all. If the schema lists
        /// fields but the filter rejects them all, values is an empty array, not null, so the
        /// fallback is skipped and no names are offered.
        /// </summary>
        private TypeConverter.StandardValuesCollection GetDataSourceFields(IComponent component, ITypeDescriptorContext context)
        {
            object[] values = null;

            if (component != null) 
            {
                ISite site = component.Site;
                if (site != null) 
                {
                    // Needs a sited component with a designer host; without one, values stays
                    // null.
                    IDesignerHost host = (IDesignerHost)site.GetService(typeof(IDesignerHost));
                        
                    if(host != null) 
                    {

                        // Only a DataBoundControlDesigner is used; any other designer type yields
                        // null and no fields.
                        DataBoundControlDesigner designer = host.GetDesigner(component) as DataBoundControlDesigner;

                        if (designer != null) 
                        {
                            // Get the selected DataSourceID and try to get the schema information            
                            DesignerDataSourceView view = designer.DesignerView;
                            
                            if (view != null) 
                            {
                                IDataSourceViewSchema schema = null;
                                try 
                                {
                                    // Reading Schema can throw; the exception is swallowed so the
                                    // fallback below can still run.
                                    schema = view.Schema;
                                }
                                catch 
                                {
                                    // Schema is not available due to invalid names of the selected DataSourceID property in the inner DataSource control
                                }

                                if (schema != null) 
                                {
                                    IDataSourceFieldSchema[] fields = schema.GetFields();
                               
                                    // pull the fields from the schema
                                    if (fields != null) 
                                    {
                                        ArrayList valuesList = new ArrayList();
                                        foreach (IDataSourceFieldSchema field in fields) 
                                        {
                                            if (IsApplicable(field)) 
                                            {                                                
                                                valuesList.Add(field.Name);
                                            }
                                        }
                                        // Only names pass through; each field is added once per
                                        // occurrence in the schema.
                                        values = valuesList.ToArray();
                                    }       
                                }
                            }
                        }

                        if ((values == null) && (designer != null)) 
                        {
                            // There is no schema, try to get all fields from the current data source.
                            if (designer != null) 
                            {
                                IDataSourceProvider provider = designer as IDataSourceProvider;
                                IEnumerable dataSource = null;
                                if (provider != null) 
                                {
                                    dataSource = provider.GetResolvedSelectedDataSource();
                                }
                                if (dataSource != null) 
                                {
                                    // DesignTimeData.GetDataFields reads the property descriptors
                                    // of the data source's items, which this filters through the
                                    // PropertyDescriptor overload of IsApplicable.
                                    PropertyDescriptorCollection props = DesignTimeData.GetDataFields(dataSource);
                                    if (props != null) 
                                    {
                                        ArrayList valuesList = new ArrayList();
                                        foreach (PropertyDescriptor prop in props) 
                                        {
                                            if (IsApplicable(prop)) 
                                            {
                                                valuesList.Add(prop.Name);
                                            }
                                        }
                                        values = valuesList.ToArray();
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Convert object array to a data field membership collection.
            return new TypeConverter.StandardValuesCollection(values);
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            
            // A null component leads to the same path as missing schema data, so no field names
            // are produced.
            IComponent component = GetComponent(context);
            return GetDataSourceFields(component, context);
        }

        /// <summary>
        /// Reports a list only when FindComponent locates a chart component for the context.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            if (GetComponent(context) != null) 
            {
                return true;
            }
            return false;
        }

        #endregion
    }

    #endregion // ChartFieldConverter class

    #region NonStringFieldConverter class

    internal class NonStringFieldConverter : ChartFieldConverter 
    {
        #region Constructors and Destructor
        internal NonStringFieldConverter() 
        {
        }
        #endregion

        #region implementation

        /// <summary>
        /// Specifies whether this object is applicable
        /// </summary>
        /// <param name="descriptor">The PropertyDescriptor</param>
        /// <returns>Returns true if this object is applicable</returns>
        protected override bool IsApplicable(PropertyDescriptor descriptor) 
        {
            // Rejects only properties typed exactly as string; every other type, including object,
            // is kept.
            return (!(descriptor.PropertyType == typeof(string)));
        }

        /// <summary>
        /// Specifies whether this object is applicable
        /// </summary>
        /// <param name="shema">An IDataSourceFieldSchema</param>
        /// <returns>Returns true if this object is applicable</returns>
        protected override bool IsApplicable(IDataSourceFieldSchema shema) 
        {
            // Same test for schema fields, keyed on the field's DataType.
            return (!(shema.DataType == typeof(string)));
        }

        #endregion
    }
    #endregion // NonStringFieldConverter class

    #region SeriesFieldsEditor class

    internal class SeriesFieldsEditor : System.Drawing.Design.UITypeEditor
    {
        /// <summary>
        /// Factory hook for the drop-down list; ContextFieldsEditor overrides it to supply a list
        /// drawn from the context.
        /// </summary>
        internal virtual FieldCheckList GetDropDownControl(Chart chart, ITypeDescriptorContext context, object value, bool flag) 
        {
            return new FieldCheckList(chart, context.Instance, value, flag);
        }
        
        /// <summary>
        /// Looks for a service container in this order: the Series' site, then the site of an
        /// array's first Series, then the Chart's Container. It then needs a ChartImage service
        /// from that container. DropDownControl blocks until the drop-down closes, and the checked
        /// text then replaces the value, even if that text is empty. When any service or container
        /// is missing, the incoming value is returned unchanged.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) 
        {
            if ((context != null) && (context.Instance != null) && (provider != null)) 
            {
                IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (service != null)
                {
                    IServiceContainer svcContainer = null;
                    if (context.Instance is Series && ((Series)context.Instance).Site != null)
                    {
                        svcContainer = ((Series)context.Instance).Site;
                    }
                    if (svcContainer == null && context.Instance is Array)
                    {
                        Array seriesArray = (Array)context.Instance;
                        if (seriesArray.Length > 0 && seriesArray.GetValue(0) is Series)
                        {
                            svcContainer = ((Series)seriesArray.GetValue(0)).Site;
                        }
                    }
                    if (svcContainer == null && context.Instance is Chart)
                    {
                        svcContainer = ((Chart)context.Instance).Container;
                    }
                    if (svcContainer != null)
                    {
                        ChartImage ci = (ChartImage)svcContainer.GetService(typeof(ChartImage));
                        if (ci != null)
                        {
                            // Always passes true, so the list is built for Y-value fields.
                            FieldCheckList fieldCheckList = this.GetDropDownControl(ci.m_chart.Chart, context, value, true);
                            service.DropDownControl(fieldCheckList);
                            value = fieldCheckList.GetCheckedText();
                        }
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Shows a drop-down only when a series uses a Y-value count other than one. A Series with
        /// YValuesPerPoint 4 gets DropDown, and one with 1 gets None, so no editor button appears.
        /// For an array only the first Series counts, and Math.Max keeps a 0 there at 1, giving
        /// None. Without a context or instance it falls back to the base style.
        /// </summary>
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) 
        {
            if (context != null && context.Instance != null) 
            {
                int valuesPerPoint = 1;
                if (context.Instance is Series) 
                {
                    valuesPerPoint = ((Series)context.Instance).YValuesPerPoint;
                }
                else if (context.Instance is Array) 
                {
                    Array seriesArray = (Array)context.Instance;
                    if (seriesArray.Length > 0 && seriesArray.GetValue(0) is Series) 
                    {
                        valuesPerPoint = Math.Max(valuesPerPoint, ((Series)seriesArray.GetValue(0)).YValuesPerPoint);
                    }
                }
                if (valuesPerPoint != 1) 
                {
                    return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
                }
                return System.Drawing.Design.UITypeEditorEditStyle.None;
            }
            return base.GetEditStyle(context);
        }
    }

    #endregion // SeriesFieldsEditor class

    #region ContextFieldsEditor

    internal class ContextFieldsEditor : SeriesFieldsEditor 
    {
        /// <summary>
        /// Uses the full context instead of only its instance, so the list comes from
        /// NonStringFieldConverter rather than the designer's data source.
        /// </summary>
        internal override FieldCheckList GetDropDownControl(Chart chart, ITypeDescriptorContext context, object value, bool flag) 
        {
            return new ContextFieldCheckList(chart, context, value, flag);
        }
    }

    #endregion // ContextFieldsEditor
}
