using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Dundas.Charting.WebControl;

namespace Dundas.Charting.WebControl.Design
{
	/// <summary>
	/// AnimationElementsEditorForm.
	/// </summary>
    internal class AnimationElementsEditorForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Decides which parts FillElements lists besides points and series. Plotting areas, tick
        /// marks and annotations are listed only for FadingAnimation. Axes, gridlines and strip
        /// lines are also listed for GrowingAnimation. Axis labels, titles and legends are also
        /// listed for MovingAnimation.
        /// </summary>
        internal AnimationBase animationBase = null;

        /// <summary>
		/// This member hold the resulting elements as formated string.
		/// </summary>
		internal string resultElements = "";

		/// <summary>
		/// Contains all chart elements supported for animation.
		/// </summary>
		ArrayList allElements = new ArrayList();

		/// <summary>
		/// Matching allElements list with element point type info.
		/// </summary>
		ArrayList allPointElements = new ArrayList();

		/// <summary>
		/// Element array list.
		/// </summary>
		ArrayList animatedElements = new ArrayList();

		/// <summary>
		/// Element array list.
		/// </summary>
		ArrayList nonAnimatedElements = new ArrayList();

		// Reference to common elements class
		internal CommonElements common = null;

		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button moveAllLeft;
		private System.Windows.Forms.Button moveAllRight;
		private System.Windows.Forms.Button moveLeft;
		private System.Windows.Forms.TreeView treeViewNonAnimated;
		private System.Windows.Forms.TreeView treeViewAnimated;
		private System.Windows.Forms.Button moveRight;
		private System.Windows.Forms.GroupBox groupBox1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.treeViewNonAnimated = new System.Windows.Forms.TreeView();
            this.treeViewAnimated = new System.Windows.Forms.TreeView();
            this.moveAllLeft = new System.Windows.Forms.Button();
            this.moveAllRight = new System.Windows.Forms.Button();
            this.moveLeft = new System.Windows.Forms.Button();
            this.moveRight = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(264, 272);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.TabIndex = 8;
            this.buttonOk.Text = "Ok";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(352, 272);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.TabIndex = 9;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // treeViewNonAnimated
            // 
            this.treeViewNonAnimated.ImageIndex = -1;
            this.treeViewNonAnimated.Location = new System.Drawing.Point(8, 24);
            this.treeViewNonAnimated.Name = "treeViewNonAnimated";
            this.treeViewNonAnimated.SelectedImageIndex = -1;
            this.treeViewNonAnimated.Size = new System.Drawing.Size(184, 224);
            this.treeViewNonAnimated.TabIndex = 1;
            this.treeViewNonAnimated.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeViewNonAnimated_KeyDown);
            this.treeViewNonAnimated.DoubleClick += new System.EventHandler(this.treeViewNonAnimated_DoubleClick);
            // 
            // treeViewAnimated
            // 
            this.treeViewAnimated.ImageIndex = -1;
            this.treeViewAnimated.Location = new System.Drawing.Point(240, 24);
            this.treeViewAnimated.Name = "treeViewAnimated";
            this.treeViewAnimated.SelectedImageIndex = -1;
            this.treeViewAnimated.Size = new System.Drawing.Size(184, 224);
            this.treeViewAnimated.TabIndex = 7;
            this.treeViewAnimated.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeViewAnimated_KeyDown);
            this.treeViewAnimated.DoubleClick += new System.EventHandler(this.treeViewAnimated_DoubleClick);
            // 
            // moveAllLeft
            // 
            this.moveAllLeft.Font = new System.Drawing.Font(ChartPicture.GetDefaultFontFamilyName(), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.moveAllLeft.Location = new System.Drawing.Point(200, 136);
            this.moveAllLeft.Name = "moveAllLeft";
            this.moveAllLeft.Size = new System.Drawing.Size(32, 24);
            this.moveAllLeft.TabIndex = 4;
            this.moveAllLeft.Text = "<<";
            this.moveAllLeft.Click += new System.EventHandler(this.moveAllLeft_Click);
            // 
            // moveAllRight
            // 
            this.moveAllRight.Font = new System.Drawing.Font(ChartPicture.GetDefaultFontFamilyName(), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.moveAllRight.Location = new System.Drawing.Point(200, 168);
            this.moveAllRight.Name = "moveAllRight";
            this.moveAllRight.Size = new System.Drawing.Size(32, 24);
            this.moveAllRight.TabIndex = 5;
            this.moveAllRight.Text = ">>";
            this.moveAllRight.Click += new System.EventHandler(this.moveAllRight_Click);
            // 
            // moveLeft
            // 
            this.moveLeft.Font = new System.Drawing.Font(ChartPicture.GetDefaultFontFamilyName(), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.moveLeft.Location = new System.Drawing.Point(200, 72);
            this.moveLeft.Name = "moveLeft";
            this.moveLeft.Size = new System.Drawing.Size(32, 24);
            this.moveLeft.TabIndex = 2;
            this.moveLeft.Text = "<";
            this.moveLeft.Click += new System.EventHandler(this.moveLeft_Click);
            // 
            // moveRight
            // 
            this.moveRight.Font = new System.Drawing.Font(ChartPicture.GetDefaultFontFamilyName(), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.moveRight.Location = new System.Drawing.Point(200, 104);
            this.moveRight.Name = "moveRight";
            this.moveRight.Size = new System.Drawing.Size(32, 24);
            this.moveRight.TabIndex = 3;
            this.moveRight.Text = ">";
            this.moveRight.Click += new System.EventHandler(this.moveRight_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(248, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(120, 16);
            this.label1.TabIndex = 6;
            this.label1.Text = "&Animated elements:";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 6);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(144, 16);
            this.label2.TabIndex = 0;
            this.label2.Text = "&No animated elements:";
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(8, 257);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(416, 8);
            this.groupBox1.TabIndex = 50;
            this.groupBox1.TabStop = false;
            // 
            // AnimationElementsEditorForm
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(434, 304);
            this.ControlBox = false;
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.groupBox1,
                                                                          this.label2,
                                                                          this.label1,
                                                                          this.moveRight,
                                                                          this.moveLeft,
                                                                          this.moveAllRight,
                                                                          this.moveAllLeft,
                                                                          this.treeViewAnimated,
                                                                          this.treeViewNonAnimated,
                                                                          this.buttonCancel,
                                                                          this.buttonOk});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "AnimationElementsEditorForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Animated Elements";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AnimationElementsEditorForm_KeyDown);
            this.Load += new System.EventHandler(this.AnimationElementsEditorForm_Load);
            this.ResumeLayout(false);
		}

		#endregion

		/// <summary>
		/// Constructor.
		/// </summary>
		public AnimationElementsEditorForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Button Ok clicked.
		/// </summary>
        /// <param name="sender">Sender object reference.</param>
        /// <param name="e">Event arguments.</param>
		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			ArrayList elementsList = new ArrayList();
			ArrayList pointsList = new ArrayList();

			// Create separated array list elements and point arrays
			foreach(int element in animatedElements)
			{
				// animatedElements holds positions into the parallel lists allElements and
				// allPointElements. Both are read at the same position so each element keeps its
				// point part. The list keeps the order in which entries were moved, so the string
				// is written in that order, not in chart order.
				elementsList.Add(allElements[element]);
				pointsList.Add(allPointElements[element]);
			}

			resultElements = common.AnimationManager.ConvertArrayToString(elementsList, pointsList);

            // Set dirty flag
            if(common.Chart.controlDesigner != null)
            {
                common.Chart.controlDesigner.SetDirtyFlag();
            }
            
            this.Close();
		}

		/// <summary>
		/// Button cancel clicked.
		/// </summary>
        /// <param name="sender">Sender object reference.</param>
        /// <param name="e">Event arguments.</param>
		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Move all elements left.
		/// </summary>
        /// <param name="sender">Sender object reference.</param>
        /// <param name="e">Event arguments.</param>
		private void moveAllLeft_Click(object sender, System.EventArgs e)
		{
			// Both lists are rebuilt from scratch, so after a move-all the indexes are again in
			// ascending allElements order.
			animatedElements.Clear();
			nonAnimatedElements.Clear();
			for(int count = 0; count < allElements.Count; count++)
			{
				nonAnimatedElements.Add(count);
			}

			// FillTree only adds nodes, so both trees are cleared first.
			treeViewAnimated.Nodes.Clear();
			treeViewNonAnimated.Nodes.Clear();

			FillTree(treeViewAnimated, animatedElements);
			FillTree(treeViewNonAnimated, nonAnimatedElements);

			DisableButtons();
		}

		/// <summary>
		/// Move all elements right.
		/// </summary>
        /// <param name="sender">Sender object reference.</param>
        /// <param name="e">Event arguments.</param>
		private void moveAllRight_Click(object sender, System.EventArgs e)
		{
			nonAnimatedElements.Clear();
			animatedElements.Clear();
			for(int count = 0; count < allElements.Count; count++)
			{
				animatedElements.Add(count);
			}

			treeViewAnimated.Nodes.Clear();
			treeViewNonAnimated.Nodes.Clear();

			FillTree(treeViewAnimated, animatedElements);
			FillTree(treeViewNonAnimated, nonAnimatedElements);

			DisableButtons();
		}

		/// <summary>
		/// Move element left.
		/// </summary>
        /// <param name="sender">Sender object reference.</param>
        /// <param name="e">Event arguments.</param>
		private void moveLeft_Click(object sender, System.EventArgs e)
		{
			if(treeViewAnimated.SelectedNode != null)
			{
				// Find previously animated element in non animated tree

				// Clone first node with node ID
				int findID = -1;
				TreeNode cloneNode = null;
				if(treeViewAnimated.SelectedNode.FirstNode != null)
				{
					// The clone keeps the first child's Tag. RemoveNodeElement below clears Tags
					// on the original nodes and removes them, so that ID has to be saved first.
					cloneNode = (TreeNode)treeViewAnimated.SelectedNode.FirstNode.Clone();
				}

				// Get node ID
				if(treeViewAnimated.SelectedNode.Tag != null)
				{					
					// A Tag holds the node's position in allElements. Grouping nodes (series,
					// point, area, axis and category roots) have none, so findID stays -1 and the
					// fallback below is used.
					findID = (int)treeViewAnimated.SelectedNode.Tag;
				}
					
				// Transfers every index under the selected node to the other list and removes the
				// node from this tree. Only the target tree is cleared and rebuilt; the source
				// tree just loses the removed branch.
				RemoveNodeElement(treeViewAnimated, treeViewAnimated.SelectedNode, ref nonAnimatedElements, ref animatedElements);
				treeViewNonAnimated.Nodes.Clear();
				FillTree(treeViewNonAnimated, nonAnimatedElements);

				TreeNode previouslyAnimatedNode = FindNodeByID(treeViewNonAnimated.Nodes, findID);
				
				// Try to find by first node if bynode ID was not found
				if(previouslyAnimatedNode == null && cloneNode != null && cloneNode.Tag != null)
				{
					// Falls back to the first child's own Tag only. If that child is itself a
					// grouping node, for example "AxisX" under a chart area, nothing is found and
					// nothing expands.
					findID = (int)cloneNode.Tag;
					previouslyAnimatedNode = FindNodeByID(treeViewNonAnimated.Nodes, findID);

					// Get non checked parent node
					if(previouslyAnimatedNode != null && previouslyAnimatedNode.Parent != null)
					{
						// Climbs two levels from the found child. For a point part the path is
						// Marker, then Point(n), then the Series node, so the series expands and
						// shows Point(n). When the child sits directly under a root, such as a
						// series "Labels" node, the grandparent is null and ExpandNode does
						// nothing.
						previouslyAnimatedNode = previouslyAnimatedNode.Parent.Parent;
					}
				}

				// Expand non animated tree to show previously animated element
				ExpandNode(previouslyAnimatedNode);
			}
			DisableButtons();
		}

		/// <summary>
		/// Move element right.
		/// </summary>
        /// <param name="sender">Sender object reference.</param>
        /// <param name="e">Event arguments.</param>
		private void moveRight_Click(object sender, System.EventArgs e)
		{
			if(treeViewNonAnimated.SelectedNode != null)
			{
				// Find previously animated element in non animated tree

				// Clone first node with node ID
				int findID = -1;
				TreeNode cloneNode = null;
				if(treeViewNonAnimated.SelectedNode.FirstNode != null)
				{
					cloneNode = (TreeNode)treeViewNonAnimated.SelectedNode.FirstNode.Clone();
				}

				// Get node ID
				if(treeViewNonAnimated.SelectedNode.Tag != null)
				{					
					findID = (int)treeViewNonAnimated.SelectedNode.Tag;
				}
					
				// Mirrors moveLeft_Click with the lists swapped: indexes leave nonAnimatedElements
				// and are appended to animatedElements.
				RemoveNodeElement(treeViewNonAnimated, treeViewNonAnimated.SelectedNode, ref animatedElements, ref nonAnimatedElements);
				treeViewAnimated.Nodes.Clear();
				FillTree(treeViewAnimated, animatedElements);

				TreeNode previouslyAnimatedNode = FindNodeByID(treeViewAnimated.Nodes, findID);
				
				// Try to find by first node if bynode ID was not found
				if(previouslyAnimatedNode == null && cloneNode != null && cloneNode.Tag != null)
				{
					findID = (int)cloneNode.Tag;
					previouslyAnimatedNode = FindNodeByID(treeViewAnimated.Nodes, findID);
					
					// Get non checked parent node
					if(previouslyAnimatedNode != null && previouslyAnimatedNode.Parent != null)
					{
						previouslyAnimatedNode = previouslyAnimatedNode.Parent.Parent;
					}
				}

				// Expand non animated tree to show previously animated element
				ExpandNode(previouslyAnimatedNode);
			}
			DisableButtons();
		}

		#region Form and tree event handling

		/// <summary>
		/// Form loading.
		/// </summary>
        /// <param name="sender">Sender object reference.</param>
        /// <param name="e">Event arguments.</param>
		private void AnimationElementsEditorForm_Load(object sender, System.EventArgs e)
		{
			// FillElements appends to allElements and allPointElements and has to run before any
			// index lookup, because every index used by the trees and lists is a position in those
			// two lists.
			FillElements();

			// Get previously animated elements and point induces
			ArrayList pointIndexes;			
			// resultElements is input as well as output: here it holds the previously saved string
			// in the format ConvertArrayToString writes. The returned lists are parallel, so
			// pointIndexes[count] qualifies animatedElements[count]. The local name hides the
			// field, hence the explicit this. below.
			ArrayList animatedElements = common.AnimationManager.ConvertElementStringToObjects(resultElements, out pointIndexes);

			// Set animated elements
			this.animatedElements.Clear();
			for(int count = 0; count < animatedElements.Count; count++)
			{
				// GetIndexFromElement returns -1 when no offered entry matches a saved element.
				int elementIndex = GetIndexFromElement(animatedElements[count],	(DataPointAnimationElement)pointIndexes[count]);
				if(elementIndex >= 0)
				{
					this.animatedElements.Add(elementIndex);
				}
			}

			// Set non animated elements
			nonAnimatedElements = GetNonPresentElements(this.animatedElements);

			// Fill both trees
			FillTree(treeViewNonAnimated, nonAnimatedElements);
			FillTree(treeViewAnimated, this.animatedElements);
		}

		/// <summary>
		/// Move left.
		/// </summary>
        /// <param name="sender">Sender object reference.</param>
        /// <param name="e">Event arguments.</param>
		private void treeViewAnimated_DoubleClick(object sender, System.EventArgs e)
		{
			moveLeft_Click(sender,e);
		}
		
		/// <summary>
		/// Move right.
		/// </summary>
        /// <param name="sender">Sender object reference.</param>
        /// <param name="e">Event arguments.</param>
		private void treeViewNonAnimated_DoubleClick(object sender, System.EventArgs e)
		{
			moveRight_Click(sender,e);
		}

		/// <summary>
		/// Form key down.
		/// </summary>
		/// <param name="sender">Sender object reference.</param>
		/// <param name="e">Event arguments.</param>
		private void AnimationElementsEditorForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Escape)
			{
				this.Close();
			}
		}

		/// <summary>
		/// Tree view key down.
		/// </summary>
		/// <param name="sender">Sender object reference.</param>
		/// <param name="e">Event arguments.</param>
		private void	treeViewNonAnimated_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// The form's KeyDown is not raised while a tree has focus, because KeyPreview is not
			// set, so each tree handles Escape itself.
			if(e.KeyCode == Keys.Escape)
			{
				this.Close();
			}
		}

		/// <summary>
		/// Tree view key down.
		/// </summary>
		/// <param name="sender">Sender object reference.</param>
		/// <param name="e">Event arguments.</param>
		private void treeViewAnimated_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Escape)
			{
				this.Close();
			}
		}

		/// <summary>
		/// Make buttons disabled or enabled.
		/// </summary>
		private void DisableButtons()
		{
			// Make all enabled
			moveRight.Enabled = true;
			moveAllRight.Enabled = true;
			moveLeft.Enabled = true;
			moveAllLeft.Enabled = true;

			// For empty tree buttons should be disabled.
			if(treeViewNonAnimated.Nodes.Count == 0)
			{
				moveRight.Enabled = false;
				moveAllRight.Enabled = false;
			}
			// Only root counts are checked; FillTree adds no empty roots and RemoveParent prunes
			// emptied ones.
			if(treeViewAnimated.Nodes.Count == 0)
			{
				moveLeft.Enabled = false;
				moveAllLeft.Enabled = false;
			}
		}

		#endregion

		#region Helper methods

		/// <summary>
		/// Fill elements collection supported for animations.
		/// </summary>
		private void FillElements()
		{
			// Series implement IAnimatable interface
			foreach (Series series in common.DataManager.Series)
			{
				// Each data point takes three consecutive entries (Point, Marker, Label), and all
				// series entries follow the points. For example, two series with 3 and 1 points
				// put the points at 0-11 and the series at 12-17.
				foreach (DataPoint point in series.Points)
				{
					// The same DataPoint object is stored three times, and only the matching
					// allPointElements entry tells them apart, so both lists must always be
					// appended together.
					allElements.Add(point);
					allPointElements.Add(DataPointAnimationElement.Point);
					allElements.Add(point);
					allPointElements.Add(DataPointAnimationElement.Marker);
					allElements.Add(point);
					allPointElements.Add(DataPointAnimationElement.Label);
				}
			}

			// Serie itself and sereis BackGradient should be added after. (Make index distribution correct.)
			foreach (Series series in common.DataManager.Series)
			{
				allElements.Add(series);
				allPointElements.Add(DataPointAnimationElement.Point);
				allElements.Add(series);
				allPointElements.Add(DataPointAnimationElement.Marker);
				allElements.Add(series);
				allPointElements.Add(DataPointAnimationElement.Label);
			}

			// Chart areas implement IAnimatable interface
			foreach(ChartArea area in common.chartAreaCollection)
			{
				// Only fading animation is suported for plotting area
				if(animationBase is FadingAnimation)
				{
					// Entries other than data points and series carry
					// DataPointAnimationElement.All; GetIndexFromElement matches them by reference
					// alone.
					allElements.Add(area);
					allPointElements.Add(DataPointAnimationElement.All);
				}

				// Axes animation
				foreach(Axis axis in area.Axes)
				{
					// Fading, Growing animation for axes and gridlines
					if(animationBase is FadingAnimation || animationBase is GrowingAnimation)
					{
						allElements.Add(axis);
						allPointElements.Add(DataPointAnimationElement.All);
						allElements.Add(axis.MajorGrid);
						allPointElements.Add(DataPointAnimationElement.All);
						allElements.Add(axis.MinorGrid);
						allPointElements.Add(DataPointAnimationElement.All);
					}
					// Fading animation for tick marks
					if(animationBase is FadingAnimation)
					{
						allElements.Add(axis.MajorTickMark);
						allPointElements.Add(DataPointAnimationElement.All);
						allElements.Add(axis.MinorTickMark);
						allPointElements.Add(DataPointAnimationElement.All);
					}
					// For label Fading, Moving
					if(animationBase is FadingAnimation || animationBase is MovingAnimation)
					{
						allElements.Add(axis.LabelStyle);
						allPointElements.Add(DataPointAnimationElement.All);
					}
					// Fading, growing animation for strip lines
					if(animationBase is FadingAnimation || animationBase is GrowingAnimation)
					{
						foreach(StripLine stripLine in axis.StripLines)
						{
							allElements.Add(stripLine);
							allPointElements.Add(DataPointAnimationElement.All);
						}
					}
					// Fading, growing animation for interlaced strip lines
					if(animationBase is FadingAnimation || animationBase is GrowingAnimation)
					{
						if(axis.Interlaced)
						{
							// The StripLines collection itself stands for the interlaced strips,
							// so it is an entry separate from the individual strip lines and is
							// listed only when the axis is interlaced.
							allElements.Add(axis.StripLines);
							allPointElements.Add(DataPointAnimationElement.All);
						}
					}
				}

			}

			// Titles animation
			if(animationBase is FadingAnimation || animationBase is MovingAnimation)
			{
				foreach(Title title in common.ChartPicture.Titles)
				{
					allElements.Add(title);
					allPointElements.Add(DataPointAnimationElement.All);
				}
			}
			// Annotation animation
			if(animationBase is FadingAnimation)
			{
				foreach(Annotation annotation in common.ChartPicture.Annotations)
				{
					allElements.Add(annotation);
					allPointElements.Add(DataPointAnimationElement.All);
				}
			}
			// Legends animation
			if(animationBase is FadingAnimation || animationBase is MovingAnimation)
			{
				foreach(Legend legend in common.ChartPicture.Legends)
				{
					allElements.Add(legend);
					allPointElements.Add(DataPointAnimationElement.All);
				}
			}		
		}

		/// <summary>
		/// Returns index of the element.
		/// </summary>
		/// <param name="element">Element.</param>
		/// <param name="pointElement">Element data point element.</param>
		/// <returns>Element index.</returns>
		private int GetIndexFromElement(object element, DataPointAnimationElement pointElement)
		{
			int index = 0;
			foreach(object item in allElements)
			{
				// This is a reference comparison because both sides are typed object, so an equal
				// but different instance does not match.
				if(item == element)
				{
					// Data point item and serie should check additionoal info
					if(item is DataPoint || item is Series)
					{
						// Check additional data pint info
						if(((DataPointAnimationElement)allPointElements[index]) == pointElement)
						{
							// DataPoint and Series appear three times each, so the part must match
							// too; the first position meeting both conditions is returned.
							return index;
						}
					}
					else
					{
						return index;
					}
				}
				index++;
			}
			
			// Returns -1 when the element is not among the offered parts, for example a part the
			// current animation type does not list.
			return -1;
		}

		/// <summary>
		/// Returns element from given index.
		/// </summary>
		/// <param name="elementIndex">Element index.</param>
		/// <param name="pointElement">Element data point element.</param>
		/// <returns>Element index.</returns>
		private object GetElementFromIndex(int elementIndex, out DataPointAnimationElement pointElement)
		{
			// An index outside the list returns null with Point as the part.
			pointElement = DataPointAnimationElement.Point;
			object returnElement = null;

			for(int index = 0; index < allElements.Count; index++)
			{
				if(index == elementIndex)
				{
					returnElement = allElements[index];
					pointElement = (DataPointAnimationElement)allPointElements[index];
				}
			}

			return returnElement;
		}
		
		/// <summary>
		/// Returns not present elemnt indexes in given array.
		/// </summary>
		/// <param name="elements">Element positions.</param>
		/// <returns>Not present indexes</returns>
		private ArrayList GetNonPresentElements(ArrayList elements)
		{
			// Returns the complement of elements in ascending order; with 6 entries and elements
			// {1,4} the result is {0,2,3,5}.
			ArrayList newElements = new ArrayList();

			// Find missed
			for(int index = 0; index < allElements.Count; index++)
			{
				bool findIndex = false;
				foreach(int elementIndex in elements)
				{
					if(elementIndex == index)
					{
						findIndex = true;
					}
				}
				if(!findIndex)
				{
					newElements.Add(index);
				}
			}

			return newElements;
		}

		/// <summary>
		/// Checks if element is present om given elements array.
		/// </summary>
		/// <param name="element">Element to find.</param>
		/// <param name="pointElement">Element point element.</param>
		/// <param name="elementIndexes">Elements to search in.</param>
		/// <returns>True if element is present.</returns>
		private bool IsElementPresent(object element, DataPointAnimationElement pointElement, ArrayList elementIndexes)
		{
			DataPointAnimationElement pointElementTemp;

			foreach(int index in elementIndexes)
			{
				object findElement = GetElementFromIndex(index, out pointElementTemp);
				if(findElement == element && pointElementTemp == pointElement)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Checks if element is present om given elements array.
		/// </summary>
		/// <param name="searchIndex">Index.</param>
		/// <param name="elementIndexes">Elements to search in.</param>
		/// <returns>True if element is present.</returns>
		private bool IsElementPresent(int searchIndex, ArrayList elementIndexes)
		{
			foreach(int index in elementIndexes)
			{
				if(searchIndex == index)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Remove empty nodes from the node list.
		/// </summary>
		/// <param name="oldNodes">List with nodes.</param>
		private void	CleanNodes(ref TreeNode[] oldNodes)
		{
			// Check elements
			int nodeCount = 0;
			foreach(TreeNode node in oldNodes)
			{
				if(node != null)
				{
					nodeCount++;
				}
			}

			// Compacts the array while keeping order, so the fixed slot each caller assigns
			// decides display order. An all-null array becomes empty.
			TreeNode[] newNodes = new TreeNode[nodeCount];
			
			// Copy nodes
			int currentNode = 0;
			foreach(TreeNode node in oldNodes)
			{
				if(node != null)
				{
					newNodes[currentNode] = node;
					currentNode++;
				}
			}
			
			oldNodes = newNodes;
		}

		/// <summary>
		/// Fills tree with according to elements list.
		/// </summary>
		/// <param name="treeView">Tree view.</param>
		/// <param name="elementIndexes">Selected element index list.</param>
		private void FillTree(TreeView treeView, ArrayList elementIndexes)
		{
			// Used to check element indexes
			int	currentIndex = 0;

			// Fill Series and points elements
			foreach (Series series in common.DataManager.Series)
			{
				// Slots 0-2 hold the series-wide Labels, Markers and Points nodes, followed by one
				// slot per data point from slot 3 on.
				TreeNode[]	seriesRoot = new TreeNode[series.Points.Count+3];

				if(IsElementPresent(series, DataPointAnimationElement.Label, elementIndexes))
				{
					seriesRoot[0] = new TreeNode("Labels");
					seriesRoot[0].Tag = GetIndexFromElement(series, DataPointAnimationElement.Label);
				}

				if(IsElementPresent(series, DataPointAnimationElement.Marker, elementIndexes))
				{
					seriesRoot[1] = new TreeNode("Markers");
					seriesRoot[1].Tag = GetIndexFromElement(series, DataPointAnimationElement.Marker);
				}

				if(IsElementPresent(series, DataPointAnimationElement.Point, elementIndexes))
				{
					seriesRoot[2] = new TreeNode("Points");
					seriesRoot[2].Tag = GetIndexFromElement(series, DataPointAnimationElement.Point);
				}

				int	pointCount = 3;
				foreach (DataPoint point in series.Points)
				{

					TreeNode[] pointRoot = new TreeNode[3];
					bool pointPresent = false;

					if(IsElementPresent(point, DataPointAnimationElement.Marker, elementIndexes))
					{
						pointRoot[0] = new TreeNode("Marker");
						pointRoot[0].Tag = GetIndexFromElement(point, DataPointAnimationElement.Marker);
						pointPresent = true;
					}

					if(IsElementPresent(point, DataPointAnimationElement.Label, elementIndexes))
					{
						pointRoot[1] = new TreeNode("Label");
						pointRoot[1].Tag = GetIndexFromElement(point, DataPointAnimationElement.Label);
						pointPresent = true;
					}

					if(IsElementPresent(point, DataPointAnimationElement.Point, elementIndexes))
					{
						pointRoot[2] = new TreeNode("Point");
						pointRoot[2].Tag = GetIndexFromElement(point, DataPointAnimationElement.Point);
						pointPresent = true;
					}

					if(IsElementPresent(point, DataPointAnimationElement.All, elementIndexes))
					{
						pointPresent = true;
					}

					if(pointPresent)
					{
						CleanNodes(ref pointRoot);
						// pointCount starts at 3, so the first point is named Point(1). These
						// names are 1-based, while the Title, Annotation and Legend names below
						// are 0-based.
						seriesRoot[pointCount] = new TreeNode("Point(" + (pointCount-2).ToString() + ")", pointRoot);
					}
					
					pointCount++;
				}

				CleanNodes(ref seriesRoot);

				if(seriesRoot.Length > 0 || IsElementPresent(series, DataPointAnimationElement.Point, elementIndexes))
				{
					TreeNode seriesWithPoints = new TreeNode("Series(" + series.Name + ")", seriesRoot);
					treeView.Nodes.Add(seriesWithPoints);
				}
				
				currentIndex++;
			}
		
			// Fill chart areas
			foreach (ChartArea area in common.chartAreaCollection)
			{
				TreeNode[]	areaRoot = new TreeNode[5];
				bool		areaPresent = false;
				TreeNode[]	axisNodes = GetAxisElements(area.AxisX,elementIndexes);
				// This local bool hides the allElements field for the rest of this loop.
				bool		allElements;

				allElements = IsElementPresent(area.AxisX,DataPointAnimationElement.All,elementIndexes);
				if(axisNodes.Length > 0 || allElements)
				{
					areaPresent = true;
					// Axis and area nodes carry no Tag and only their leaves hold indexes, so
					// moving an axis node moves every listed part under it.
					areaRoot[0] = new TreeNode("AxisX",axisNodes);
				}

				axisNodes = GetAxisElements(area.AxisY,elementIndexes);
				allElements = IsElementPresent(area.AxisY,DataPointAnimationElement.All,elementIndexes);
				if(axisNodes.Length > 0 || allElements)
				{
					areaPresent = true;
					areaRoot[1] = new TreeNode("AxisY",axisNodes);
				}

				axisNodes = GetAxisElements(area.AxisX2,elementIndexes);
				allElements = IsElementPresent(area.AxisX2,DataPointAnimationElement.All,elementIndexes);
				if(axisNodes.Length > 0 || allElements)
				{
					areaPresent = true;
					areaRoot[2] = new TreeNode("AxisX2",axisNodes);
				}

				axisNodes = GetAxisElements(area.AxisY2,elementIndexes);
				allElements = IsElementPresent(area.AxisY2,DataPointAnimationElement.All,elementIndexes);
				if(axisNodes.Length > 0 || allElements)
				{
					areaPresent = true;
					areaRoot[3] = new TreeNode("AxisY2",axisNodes);
				}
				
				if(IsElementPresent(area, DataPointAnimationElement.All, elementIndexes))
				{
					areaRoot[4] = new TreeNode("Plotting Area");
					areaRoot[4].Tag = GetIndexFromElement(area, DataPointAnimationElement.All);
					areaPresent = true;
				}
				
				if(areaPresent)
				{
					CleanNodes(ref areaRoot);
					TreeNode chartArea = new TreeNode("ChartArea(" + area.Name + ")",areaRoot);
					treeView.Nodes.Add(chartArea);
				}
			}
			
			// Titles
			TreeNode[] titleRoot = new TreeNode[common.ChartPicture.Titles.Count];
			for(int count = 0; count < common.ChartPicture.Titles.Count; count++)
			{
				Title title = common.ChartPicture.Titles[count];
				if(IsElementPresent(title, DataPointAnimationElement.All, elementIndexes))
				{
					titleRoot[count] = new TreeNode("Title(" + count.ToString() + ")");
					titleRoot[count].Tag = GetIndexFromElement(title, DataPointAnimationElement.All);
				}
			}
			CleanNodes(ref titleRoot);
			if(titleRoot.Length > 0)
			{
				TreeNode titles = new TreeNode("Titles", titleRoot);
				treeView.Nodes.Add(titles);
			}

			// Annotation
			TreeNode[] annotationRoot = new TreeNode[common.ChartPicture.Annotations.Count];
			for(int count = 0; count < common.ChartPicture.Annotations.Count; count++)
			{
				Annotation annotation = common.ChartPicture.Annotations[count];
				if(IsElementPresent(annotation, DataPointAnimationElement.All, elementIndexes))
				{
					annotationRoot[count] = new TreeNode("Annotation(" + count.ToString() + ")");
					annotationRoot[count].Tag = GetIndexFromElement(annotation, DataPointAnimationElement.All);
				}
			}
			CleanNodes(ref annotationRoot);
			if(annotationRoot.Length > 0)
			{
				TreeNode annotations = new TreeNode("Annotations", annotationRoot);
				treeView.Nodes.Add(annotations);
			}

			// Legend
			TreeNode[] legendRoot = new TreeNode[common.ChartPicture.Legends.Count];
			for(int count = 0; count < common.ChartPicture.Legends.Count; count++)
			{
				Legend legend = common.ChartPicture.Legends[count];
				if(IsElementPresent(legend, DataPointAnimationElement.All, elementIndexes))
				{
					legendRoot[count] = new TreeNode("Legend(" + count.ToString() + ")");
					legendRoot[count].Tag = GetIndexFromElement(legend, DataPointAnimationElement.All);
				}
			}
			CleanNodes(ref legendRoot);
			if(legendRoot.Length > 0)
			{
				TreeNode legends = new TreeNode("Legends", legendRoot);
				treeView.Nodes.Add(legends);
			}

			// Set not existent nodes tags to null
			SetNullTag(treeView.Nodes, elementIndexes);
		}

		/// <summary>
		/// Clears tree node tags for nodes, that are not inside current element list.
		/// </summary>
		/// <param name="nodes">Tree nodes collection.</param>
		/// <param name="elements">Element indexes.</param>
		private void SetNullTag(TreeNodeCollection nodes, ArrayList elements)
		{
			foreach(TreeNode node in nodes)
			{
				// Tags come from GetIndexFromElement, which yields the first matching position.
				// Clearing every Tag not in this tree's list ensures a move only transfers indexes
				// this side holds.
				if(node.Tag != null && !IsElementPresent((int)node.Tag, elements))
				{
					node.Tag = null;
				}
				if(node.Nodes.Count > 0)
				{
					SetNullTag(node.Nodes, elements);
				}
			}
		}

		/// <summary>
		/// This function returns all axis elements.
		/// </summary>
		/// <param name="axis">Axis object.</param>
		/// <param name="elementIndexes">Element index list.</param>
		/// <returns>Tree nodes with all axis elements.</returns>
		private TreeNode[] GetAxisElements(Axis axis, ArrayList elementIndexes)
		{
			// Axis root
			TreeNode[] axisRoot = new TreeNode[8];

			// There are eight fixed slots: line, major and minor grid, major and minor tick mark,
			// labels, individual strip lines and interlaced strips. CleanNodes then drops the
			// empty ones.
			if(IsElementPresent(axis, DataPointAnimationElement.All, elementIndexes))
			{
				axisRoot[0] = new TreeNode("Axis Line");
				axisRoot[0].Tag = GetIndexFromElement(axis, DataPointAnimationElement.All);
			}
			
			if(IsElementPresent(axis.MajorGrid, DataPointAnimationElement.All, elementIndexes))
			{
				axisRoot[1] = new TreeNode("Major Gridlines");
				axisRoot[1].Tag = GetIndexFromElement(axis.MajorGrid, DataPointAnimationElement.All);
			}
			
			if(IsElementPresent(axis.MinorGrid, DataPointAnimationElement.All, elementIndexes))
			{
				axisRoot[2] = new TreeNode("Minor Gridlines");
				axisRoot[2].Tag = GetIndexFromElement(axis.MinorGrid, DataPointAnimationElement.All);
			}
			
			if(IsElementPresent(axis.MajorTickMark, DataPointAnimationElement.All, elementIndexes))
			{
				axisRoot[3] = new TreeNode("Major Tick Mark");
				axisRoot[3].Tag = GetIndexFromElement(axis.MajorTickMark, DataPointAnimationElement.All);
			}
			
			if(IsElementPresent(axis.MinorTickMark, DataPointAnimationElement.All, elementIndexes))
			{
				axisRoot[4] = new TreeNode("Minor Tick Mark");
				axisRoot[4].Tag = GetIndexFromElement(axis.MinorTickMark, DataPointAnimationElement.All);
			}
			
			if(IsElementPresent(axis.LabelStyle, DataPointAnimationElement.All, elementIndexes))
			{
				axisRoot[5] = new TreeNode("Axis Labels");
				axisRoot[5].Tag = GetIndexFromElement(axis.LabelStyle, DataPointAnimationElement.All);
			}

			if(axis.StripLines.Count > 0)
			{
				TreeNode[] newNodes = new TreeNode[axis.StripLines.Count];
				for(int count = 0; count < axis.StripLines.Count; count++)
				{
					if(IsElementPresent(axis.StripLines[count], DataPointAnimationElement.All, elementIndexes))
					{
						newNodes[count] = new TreeNode("Strip Line");
						newNodes[count].Tag = GetIndexFromElement(axis.StripLines[count], DataPointAnimationElement.All);
					}
				}

				CleanNodes(ref newNodes);
				if(newNodes.Length > 0)
				{
					axisRoot[6] = new TreeNode("Strip Lines", newNodes);
				}
			}

			if(IsElementPresent(axis.StripLines, DataPointAnimationElement.All, elementIndexes))
			{
				axisRoot[7] = new TreeNode("Interlaced Striplines");
				axisRoot[7].Tag = GetIndexFromElement(axis.StripLines, DataPointAnimationElement.All);
			}

			CleanNodes(ref axisRoot);
			return axisRoot;
		}

		/// <summary>
		/// Removes number from list.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="number">Number.</param>
		/// <returns>Result list.</returns>
		private ArrayList RemoveFromList(ArrayList list, int number)
		{
			// Drops every occurrence and returns a new list instead of changing the argument,
			// which is why callers pass their lists by ref and assign the result.
			ArrayList newList = new ArrayList();

			foreach(int n in list)
			{
				if(n != number)
				{
					newList.Add(n);
				}
			}

			return newList;
		}

		/// <summary>
		/// Move element and all child elements to another treeview.
		/// </summary>
		/// <param name="treeView">Tree view.</param>
		/// <param name="node">Node to move.</param>
		/// <param name="movedElements">Moved elements.</param>
		/// <param name="nonMovedElements">Non moved elements.</param>
		private void RemoveNodeElement(TreeView treeView, TreeNode node, ref ArrayList movedElements, ref ArrayList nonMovedElements)
		{
			// Move simple node
			if(node.Nodes == null)
			{
				int element = (int)node.Tag;

				movedElements.Add(element);
				nonMovedElements = RemoveFromList(nonMovedElements, element);
				node.Tag = null;
			}
			// Move node with childs
			else
			{
				MoveWithChildren(treeView, node, ref movedElements, ref nonMovedElements);
			}

			// Remove nodes without tag
			TreeNode parent = node.Parent;
			node.Remove();
			RemoveParent(parent);
		}

		/// <summary>
		/// Node expand
		/// </summary>
		/// <param name="node">Node to expand.</param>
		private void ExpandNode(TreeNode node)
		{
			if(node == null)
			{
				return;
			}

			if(node.Parent != null)
			{
				// Expands from the root downward so the node becomes visible, not just marked
				// expanded.
				ExpandNode(node.Parent);
			}

			node.Expand();
		}

		/// <summary>
		/// Fing node by element ID.
		/// </summary>
		/// <param name="nodes">Collection to search in.</param>
		/// <param name="id">ID.</param>
		/// <returns>Result node.</returns>
		private TreeNode FindNodeByID(TreeNodeCollection nodes, int id)
		{
			if(nodes == null)
			{
				return null;
			}

			// Searches depth-first in pre-order and returns the first node whose Tag equals id.
			foreach(TreeNode node in nodes)
			{
				if(node.Tag != null && (int)node.Tag == id)
				{
					return node;
				}

				if(node.Nodes != null)
				{
					TreeNode childNode = FindNodeByID(node.Nodes, id);

					if(childNode != null)
					{
						return childNode;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Move element and children.
		/// </summary>
		/// <param name="treeView">Tree view.</param>
		/// <param name="node">Node to move.</param>
		/// <param name="movedElements">Moved elements.</param>
		/// <param name="nonMovedElements">Non moved elements.</param>
		private void MoveWithChildren(TreeView treeView, TreeNode node, ref ArrayList movedElements, ref ArrayList nonMovedElements)
		{
			if(node.Nodes != null)
			{
				foreach(TreeNode child in node.Nodes)
				{
					// Children are transferred before the node itself, so indexes are appended to
					// movedElements in tree order.
					MoveWithChildren(treeView, child, ref movedElements, ref nonMovedElements);
				}
			}

			if(node.Tag != null)
			{
				int element = (int)node.Tag;

				movedElements.Add(element);
				nonMovedElements = RemoveFromList(nonMovedElements, element);
				node.Tag = null;
			}
		}

		/// <summary>
		/// Move children.
		/// </summary>
		/// <param name="node">Tree node.</param>
		private void MoveChild(TreeNode node)
		{
			if(node != null && node.Tag == null && node.Nodes.Count == 0)
			{
				TreeNode parent = node.Parent;
				node.Remove();
				RemoveParent(parent);
			}
		}
	
		/// <summary>
		/// Removes not used tree nodes.
		/// </summary>
		/// <param name="node">Tree node to remove.</param>
		private void RemoveParent(TreeNode node)
		{
			// Stops at the first ancestor that still has a Tag or other children; a null parent
			// ends the climb at the root.
			if(node != null && node.Tag == null && node.Nodes.Count == 0)
			{
				TreeNode parent = node.Parent;
				node.Remove();
				RemoveParent(parent);
			}
		}

		#endregion



	}
}
