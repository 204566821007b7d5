using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Dundas.Charting.WebControl;
using Dundas.Charting.WebControl.Design;
using Dundas.Charting.WebControl.Utilities;

namespace ChartCommands
{

	/// <summary>
	/// UITypeEditor for expression editor.
	/// </summary>
	internal class KeywordValueEditor : UITypeEditor
	{
		/// <summary>
		/// Start Form EditValue.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="provider"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			// Without all four, the value is returned unchanged.
			if( context != null && context.Instance != null && provider != null &&  context.PropertyDescriptor != null )
			{
				m_editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if( m_editorService != null )
				{
					// Initialize
					Series series = null;
					Chart chart = null;
					object component = context.Instance;

					// Try to get chart/series from m_chart action list
					if( component is ChartActionList )
					{
						// Get chart from m_chart action list
						chart = ((ChartActionList)component).Chart;

						// Try to get currently selected series/data point
						ChartActionList.SelectedItemInfo info = ((ChartActionList)component).GetSelectedItemInfo();
						// When the action list has a selected series or point, that object's type
						// name is used for keyword matching.
						if( info != null && info.hasSelectedObject ) 
						{
							component = info.SelectedObject;
						}
					}


					// Try to get chart/series from series/data point/legend item
					if( component is Series )
					{
						series = (Series)component;

					}
					else if( component is DataPoint )
					{
						series = ((DataPoint)component).Series;
					}
					else if( component is LegendItem )
					{
						if( ((LegendItem)component).Parent != null )
						{
							chart = ((LegendItem)component).Parent.Chart;
							// Checked first because SeriesName may name no existing series.
							if( ((LegendItem)component).Parent.RenderingParams.Series.IndexOf( ((LegendItem)component).SeriesName ) >= 0 )
							{
								series  = ((LegendItem)component).Parent.RenderingParams.Series[ ((LegendItem)component).SeriesName ];
							}
						}
					}
					else if( component is LegendCellColumn )
					{
						if( ((LegendCellColumn)component).GetLegend() != null )
						{
							chart = ((LegendCellColumn)component).GetLegend().Chart;
						}
					}
					else if( component is Annotation )
					{
						// Get chart
						chart = ((Annotation)component).Chart;

						// Get series
						if( ((Annotation)component).AnchorDataPoint != null )
						{
							series = ((Annotation)component).AnchorDataPoint.Series;
						}
						else if( chart != null && chart.Series.Count > 0 )
						{
							// An annotation with no anchor falls back to the first series.
							series = chart.Series[0];
						}
					}

					// Check if chart is defined
					if( chart == null && series != null )
					{
						chart = series.GetChart();
					}

					// Get max Y value index
					int maxYValueIndex = 9;
					// The default of 9 is kept when neither a series nor a chart is found.
					if( series != null )
					{
						// Zero-based index: 4 Y values per point give 3.
						maxYValueIndex = series.YValuesPerPoint - 1;
					}
					else if( chart != null )
					{
						// The largest index across all series. It starts at 0, so a chart without
						// series gives 0.
						maxYValueIndex = 0;
						foreach( Series maxYValueIndexSeries in chart.Series )
						{
							maxYValueIndex = System.Math.Max( maxYValueIndex, maxYValueIndexSeries.YValuesPerPoint - 1 );
						}
					}

					// Create the keyword text form
					KeywordTextForm exp_editor = new KeywordTextForm((string)value, component.GetType().Name, context.PropertyDescriptor.Name,
						maxYValueIndex );

					// Get keywords registry
					if( chart != null )
					{
						// Without a chart the registry stays null, so the form offers no keywords.
						exp_editor.Registry = (KeywordsRegistry)chart.GetService( typeof(KeywordsRegistry) );
					}

					// Show UITypeEditor
					m_editorService.ShowDialog(exp_editor);
					// Assigned whatever the dialog result is; after Cancel ResultText still equals
					// the incoming value.
					value = exp_editor.ResultText;
				}
			}
			return value;
		}

		/// <summary>
		/// Return Modal editor
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// The modal dialog is offered only when there is an instance to edit.
			if( context != null && context.Instance != null )
			{
				// There is a visual editor
				return UITypeEditorEditStyle.Modal;
			}
			return base.GetEditStyle (context);
		}

		/// <summary>
		///  need an IWindowsFormEditorService instance
		/// </summary>
		private IWindowsFormsEditorService m_editorService;
	}
}
