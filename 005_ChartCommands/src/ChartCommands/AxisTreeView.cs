namespace ChartCommands
{
	using System;
    using System.Resources;
    using System.Windows.Forms;
    using System.ComponentModel.Design;
    using System.ComponentModel.Design.Serialization;
    using System.Windows.Forms.Design;

    using Dundas.Charting.WebControl;

	/// <summary>
	/// Tree view that lists chart areas and their axes.
	/// </summary>
	internal class AxisTreeView : TreeView
	{
		private Annotation		annotation = null;
		private Axis			selectedAxis = null;
		private IWindowsFormsEditorService				editorService = null;
        private bool            showXAxes = true;
       
		public AxisTreeView(
			System.Windows.Forms.Design.IWindowsFormsEditorService	edSvc,
			Annotation				annotation,
			Axis					axis,
            bool                    showXAxes
			)
		{
			// Save reference to annotation and selected axis
			this.annotation = annotation;
			this.selectedAxis = axis;
			this.editorService = edSvc;
            this.showXAxes = showXAxes;

			// Set no border
			this.BorderStyle = System.Windows.Forms.BorderStyle.None;

			// Fill list with all available axes
			this.FillAxes();
		}

		/// <summary>
		/// Fill list with all available axes
		/// </summary>
		private void FillAxes()
		{
			// No current axis node
			bool			axisFound = false;

			// Clear selection
			this.BeginUpdate();

			// Add 'No Axis' item
			TreeNode		noAxisNode = this.Nodes.Add(StringDecoder.Decode("ᒷᓘᓝᒼᓎᓝ"));

			// Anchore to Axes is not supported in annotation group
			if(this.annotation != null && 
                this.annotation.GetAnnotationGroup() == null && 
                this.annotation.Chart != null)
			{
				// Saves chart refference
				Chart		chart = this.annotation.Chart;

				// Walk through all cahrt areas
				TreeNode	areaNode;
                TreeNode    axisNode;
                foreach(ChartArea chartArea in chart.ChartAreas)
				{
					// Add chart area node
					areaNode = this.Nodes.Add(chartArea.Name);

					// Set chart area reference to
					areaNode.Tag = chartArea;

					// Add all axes 
					foreach(Axis axis in chartArea.Axes)
					{
                        // An X-type axis passes only when showXAxes is true and a Y-type axis only
                        // when it is false; axis types that are neither X, X2, Y nor Y2 pass both
                        // tests and are always listed.
                        AxisName    axisType = axis.Type;
                        // Only X axes are added if the flag is true,
                        // only Y axes if it is false
                        if( (axisType != AxisName.Y && axisType != AxisName.Y2) ||
                            !this.showXAxes)
                        {
                            if( (axisType != AxisName.X && axisType != AxisName.X2) || 
                                this.showXAxes)
                            {
                                // Add node
                                axisNode = areaNode.Nodes.Add(axis.Name);

                                // Set axis reference to node
                                axisNode.Tag = axis;


                                // Check if axis is current
                                if ((object)this.selectedAxis == (object)axis)
                                {
                                    // Expand node
                                    areaNode.Expand();

                                    // Select last added node
                                    this.SelectedNode = axisNode;

                                    // Set current axis flag
                                    axisFound = true;
                                }
                            }
                        }
					}
				}
			}

			// No current axis found
			if (!axisFound)
			{
				// Select 'No Axis' node
				this.SelectedNode = noAxisNode;
			}

			// End update
			this.EndUpdate();
		}

		/// <summary>
		/// Can be used to retrieve selected axis
		/// </summary>
		public Axis GetSelectedAxis()
		{
			// Area nodes carry a ChartArea in Tag and the first root node carries no Tag, so only
			// axis nodes yield a non-null result.
			if(this.SelectedNode != null && 
                this.SelectedNode.Tag != null &&
                this.SelectedNode.Tag is Axis)
			{
				// Chart area and axis were selected 
				return (Axis)this.SelectedNode.Tag;
			}

			// If "No Axis" or ChartArea selected - return null
			return null;
		}

		/// <summary>
		/// Double click on the node closes the drop down
		/// </summary>
		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick (e);

			// Without an editor service the tree is not hosted in a drop-down and double clicks
			// leave it open.
			if(this.editorService != null)
			{
				// Axis is selected
				if(this.GetSelectedAxis() != null)
				{
					this.editorService.CloseDropDown();
				}

				// Zero axis selected - means anchoring to the chart area
				else if(this.SelectedNode != null && this.SelectedNode.Text == StringDecoder.Decode("ᒷᓘᓝᒼᓎᓝ"))
				{
					this.editorService.CloseDropDown();
				}
			}
		}
	}
}
