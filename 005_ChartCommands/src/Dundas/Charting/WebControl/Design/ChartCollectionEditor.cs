namespace Dundas.Charting.WebControl.Design
{
	#region Namespaces

    using System;
    using System.Web;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Drawing.Drawing2D;
    using System.Xml.Serialization;
    using System.Collections;
    using System.Reflection;
    using Dundas.Charting.WebControl;
    using System.Drawing.Imaging;
    using System.ComponentModel.Design;
    using System.Windows.Forms;
    
	#endregion

		// The base class for chart collection editors.
    internal class ChartCollectionEditor : System.ComponentModel.Design.CollectionEditor
    {
		// Keeps a reference for the property grid that contains the collection items
        private System.ComponentModel.Design.CollectionEditor.CollectionForm form;

		// Custom help topic stored here.  (We don't want to modify the value on the object
		// in the case where the user hits the cancel button to exit the collection form).
	    private string helpTopic = ""; 

		// Constructor for the chart collection editor.  This passes the type of element that 
		// is contained in the user's collection to the designer
        public ChartCollectionEditor(Type type) : base(type)
        {
        }

	    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
	    {
			// For control designer to be able to access the control context. The property grid 
			// doesn't support this internally so we cache the context in an instance variable.
			if(context != null && context.Instance != null && context.Instance is Chart)
				Chart.controlCurrentContext = context;

		    return base.EditValue (context, provider, value);
	    }

		// Custom Help Topic (for F1 help) in the collection editor.
	    protected override string HelpTopic
	    {
		    get	
		    {
			    // An empty topic means no property was picked, so the base topic is used.
			    if(helpTopic.Length != 0)
				    return helpTopic;
			    return base.HelpTopic;
		    }
	    }
		// Shows Help for the property grid that contains the collection.
	    protected override void ShowHelp()
	    {
		    // Clear any earlier topic first, so nothing stale is used when no property row is
		    // selected.
		    helpTopic = "";

		    PropertyGrid pg = null;
		    if(form != null)
		    {
			    foreach(Control control in form.Controls)
			    {
				    if(control is PropertyGrid)
				    {
					    pg = (PropertyGrid)control;
						break;
				    }
			    }
		    }

		    if(pg != null)
		    {
			    GridItem gridItem = pg.SelectedGridItem;
			    // Only property and array-value rows are used to build a topic from their
			    // descriptor. A row for property Width on type T gives the topic "T.Width".
			    if(gridItem != null && (gridItem.GridItemType == GridItemType.Property || 
				    gridItem.GridItemType == GridItemType.ArrayValue))
			    {
				    	// User selected a property, so show help for the property.
					    helpTopic = gridItem.PropertyDescriptor.ComponentType.ToString() + "." + 
						    gridItem.PropertyDescriptor.Name;
			    }
		    }

		    // HelpTopic is filled in just before the base call so that the base help lookup reads
		    // the property-specific topic. It is cleared right after so that later lookups fall
		    // back to the base topic.
		    base.ShowHelp ();
		    helpTopic = "";
	    }

		// Search children to find property grid in the collection editor.
	    private PropertyGrid GetPropertyGrid(Control.ControlCollection controls)
	    {
		    PropertyGrid pgGrid = null;
		    foreach(Control control in controls)
		    {
			    if(control is PropertyGrid)
			    {
				    pgGrid = (PropertyGrid)control;
				    break;
			    }
			    else if(control.Controls.Count > 0)
			    {
				    // The search is depth-first and returns the first grid found.
				    PropertyGrid pg = GetPropertyGrid(control.Controls);
				    if(pg != null)
				    {
					    pgGrid = pg;
					    break;
				    }
			    }
		    }
		    return pgGrid;
	    }

		// Collect all buttons in the collection editor form.

	    private void CollectButtons(System.Collections.ArrayList buttons, Control.ControlCollection controls)
	    {
		    foreach(Control control in controls)
		    {
			    if(control is Button)
				    buttons.Add (control);
			    if(control.Controls.Count > 0)
				    CollectButtons (buttons, control.Controls);
		    }
	    }

		// Create collection form for collection controls.
	    protected override System.ComponentModel.Design.CollectionEditor.CollectionForm CreateCollectionForm()
	    {
            // Find property grid in the form, and subscribe to item changes events to refresh
            // the chart control in the designer when the collection changes.
            form = base.CreateCollectionForm();
            PropertyGrid pgGrid = GetPropertyGrid(form.Controls);
            if(pgGrid != null)
            {
                pgGrid.HelpVisible = true;
                // This shows designer commands for the selected item when it has any.
                pgGrid.CommandsVisibleIfAvailable = true;
                pgGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(OnPropertyChanged);
                // Child controls being added to or removed from the grid trigger a designer
                // preview refresh.
                pgGrid.ControlAdded += new ControlEventHandler(OnControlAddedRemoved);
                pgGrid.ControlRemoved += new ControlEventHandler(OnControlAddedRemoved);
            }

            // Find ok/cancel buttons on the form, and subscribe to the click event to reset
            // the help topic used when F1 is pressed.
            System.Collections.ArrayList buttons = new System.Collections.ArrayList();
            CollectButtons (buttons, form.Controls);
            foreach(Control control in buttons)
            {
                // Only OK and Cancel reset the help topic. Other buttons on the form are left
                // alone.
                if( ((Button)control).DialogResult == DialogResult.OK || 
                    ((Button)control).DialogResult == DialogResult.Cancel)
                {
                    ((Button) control).Click += new EventHandler(OnOkClicked);
                }
            }

		    return form;
	    }
	

		// Returns the actual chart object reference for either chart, chartarea, axis, or data series.
		public static object GetChartReference(object instance)
		{
			// This method is used to find chart control reference for any chart element.
			if(instance is Chart)
				return instance;

			// A null instance throws here, before any lookup.
			Type type = instance.GetType();
			// The lookup finds only a non-public instance field named "chart" declared on the
			// element's own type. Private fields declared on a base type are not returned.
			FieldInfo fieldInfo = type.GetField("chart", BindingFlags.NonPublic | BindingFlags.Instance );
			if(fieldInfo != null)
				return fieldInfo.GetValue (instance);

			// Reached when the instance is neither a Chart nor has such a field.
			throw new InvalidOperationException("Context instance is not a Chart object.");
		}

	    
		// When the user clicks the OK or Cancel button, the custom help topic is reset.
		private void OnOkClicked(object sender, EventArgs e)
		{
			helpTopic = "";
		}

		// Triggered when a new collection item is changed.  This results in updating the chart control.
		private void OnControlAddedRemoved(object sender, ControlEventArgs e)
		{
			// With no active designer, the refresh is skipped.
			if(DundasChartDesigner.controlDesigner != null)
				DundasChartDesigner.controlDesigner.UpdateDesignTimeHtml();	
		}

		// Gets called when property grid values have changed.  In this case, we need to update
		// the chart control.
		private void OnPropertyChanged(object sender, PropertyValueChangedEventArgs e)
		{
            // Since the PropertyValueChanged event doesn't provide us with the current context
			// we store the context when we are in the EditValue method.
			if(DundasChartDesigner.controlDesigner != null)
				DundasChartDesigner.controlDesigner.UpdateDesignTimeHtml();	
		}
    }



	[Description("Designer editor for the Animation Collection collection.")]
	internal class AnnotationCollectionEditor : ChartCollectionEditor
	{
		public AnnotationCollectionEditor() : base (typeof(AnnotationCollection))
		{
		}


        protected override System.Type[] CreateNewItemTypes()
        {
            // Each entry is offered as a kind of item that can be added, in this order.
            return new System.Type[] {
                typeof(LineAnnotation),
                typeof(VerticalLineAnnotation),
                typeof(HorizontalLineAnnotation),
                typeof(TextAnnotation),
                typeof(RectangleAnnotation),
                typeof(EllipseAnnotation),
                typeof(ArrowAnnotation),
                typeof(Border3DAnnotation),
                typeof(CalloutAnnotation),
                typeof(PolylineAnnotation),
                typeof(PolygonAnnotation),
                typeof(ImageAnnotation),
                typeof(AnnotationGroup) };
        }

        #region Overridden methods

        /// <summary>
        /// Overridden method. When new annotation is created, make sure that it has unique name inside the chart.
        /// </summary>
        /// <param name="itemType"></param>
        /// <returns></returns>
        protected override object CreateInstance(Type itemType)
        {
            // The field's value may be null, which the check below handles. A value that is not a
            // Chart makes this cast throw.
            Chart chart = (Chart)GetChartReference(base.Context.Instance);

            // For a type that is not an Annotation, this gives null.
            Annotation newAnnotation = base.CreateInstance(itemType) as Annotation;

            if(chart != null)
            {
                // The name is assigned before the item is returned, so the editor adds an item
                // that is already uniquely named within the chart.
                chart.Annotations.AssignUniqueName(newAnnotation);
            }

            return newAnnotation;
        }

        #endregion
	}


}
