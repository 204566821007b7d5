using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Dundas.Charting.WebControl;

namespace ChartCommands {
	/// <summary>
	/// Animation animated elements editor form.
	/// </summary>
	internal class AnimationElementPicker : System.Windows.Forms.Form {
		#region Fields

		/// <summary>
		/// Reference to the animation of current object type.
		/// </summary>
		internal AnimationBase Animation = null;

		/// <summary>
		/// Animated elements list with properties
		/// </summary>
		internal string SavedState = "";

		/// <summary>
		/// List of animated objects references.
		/// </summary>
		private ArrayList elementObjects = new ArrayList();
		/// <summary>
		/// Animated objects elements types.
		/// </summary>
		private ArrayList elementTypes = new ArrayList();
		/// <summary>
		/// Indicies of the animated elements list wnich are selected.
		/// </summary>
		private ArrayList selectedIndices = new ArrayList();
		/// <summary>
		/// Indicies of the animated elements list wnich are not selected.
		/// </summary>
		private ArrayList availableIndices = new ArrayList();

		/// <summary>
		/// Common elements control for the chart links.
		/// </summary>
		internal CommonElements CommonElements = null;

		private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Label animatedLabel;
        private System.Windows.Forms.Label availableLabel;
        private System.Windows.Forms.Button removeAllButton;
        private System.Windows.Forms.Button addAllButton;
        private System.Windows.Forms.Button removeButton;
        private System.Windows.Forms.TreeView availableTree;
        private System.Windows.Forms.TreeView animatedTree;
        private System.Windows.Forms.Button addButton;
		private GroupBox separatorGroupBox;
		private System.ComponentModel.Container components = null;

		#endregion

		#region Form Controls

		/// <summary>
		/// Initializes editor window components
		/// </summary>
		private void InitializeComponent() {
			// dialog buttons
			this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
			// trees
			this.availableTree = new TreeView();
			this.animatedTree = new TreeView();
			// item moving buttons
			this.removeAllButton = new System.Windows.Forms.Button();
            this.addAllButton = new System.Windows.Forms.Button();
            this.removeButton = new System.Windows.Forms.Button();
            this.addButton = new System.Windows.Forms.Button();
			// texts
	        this.animatedLabel = new System.Windows.Forms.Label();
            this.availableLabel = new System.Windows.Forms.Label();
			this.separatorGroupBox = new System.Windows.Forms.GroupBox();
			this.SuspendLayout();

			// OK button
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(264, 272);
			this.okButton.Name = StringDecoder.Decode("ᓋᓞᓝᓝᓘᓗᒸᓔ");
            this.okButton.TabIndex = 8;
            this.okButton.Text = StringDecoder.Decode("ᒸᓔ");
			this.okButton.Click += new System.EventHandler(this.OnOkClick);
			// Cancel button
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(352, 272);
			this.cancelButton.Name = StringDecoder.Decode("ᓋᓞᓝᓝᓘᓗᒬᓊᓗᓌᓎᓕ");
            this.cancelButton.TabIndex = 9;
            this.cancelButton.Text = StringDecoder.Decode("ᒬᓊᓗᓌᓎᓕ");
			this.cancelButton.Click += new System.EventHandler(this.OnCancelClick);

			// Available elements
            this.availableTree.ImageIndex = -1;
            this.availableTree.Location = new System.Drawing.Point(8, 24);
			this.availableTree.Name = StringDecoder.Decode("ᓝᓛᓎᓎᒿᓒᓎᓠᒷᓘᓗᒪᓗᓒᓖᓊᓝᓎᓍ");
            this.availableTree.SelectedImageIndex = -1;
            this.availableTree.Size = new System.Drawing.Size(184, 224);
            this.availableTree.TabIndex = 1;
			this.availableTree.KeyDown += new KeyEventHandler(OnAvailableTreeKeyDown);
			this.availableTree.DoubleClick += new EventHandler(OnAvailableTreeDoubleClick);

			// Animated elements
            this.animatedTree.ImageIndex = -1;
            this.animatedTree.Location = new System.Drawing.Point(240, 24);
			this.animatedTree.Name = StringDecoder.Decode("ᓝᓛᓎᓎᒿᓒᓎᓠᒪᓗᓒᓖᓊᓝᓎᓍ");
            this.animatedTree.SelectedImageIndex = -1;
            this.animatedTree.Size = new System.Drawing.Size(184, 224);
            this.animatedTree.TabIndex = 7;
			this.animatedTree.KeyDown+= new KeyEventHandler(OnAnimatedTreeKeyDown);
			this.animatedTree.DoubleClick += new EventHandler(OnAnimatedTreeDoubleClick);

			// remove all elements button
            this.removeAllButton.Font = new Font(ChartPicture.cjj(), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.removeAllButton.Location = new System.Drawing.Point(200, 136);
			this.removeAllButton.Name = StringDecoder.Decode("ᓖᓘᓟᓎᒪᓕᓕᒵᓎᓏᓝ");
            this.removeAllButton.Size = new System.Drawing.Size(32, 24);
            this.removeAllButton.TabIndex = 4;
            this.removeAllButton.Text = StringDecoder.Decode("ᒥᒥ");
			this.removeAllButton.Click += new System.EventHandler(this.OnRemoveAllClick);
			// add all elements button
            this.addAllButton.Font = new Font(ChartPicture.cjj(), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.addAllButton.Location = new System.Drawing.Point(200, 168);
			this.addAllButton.Name = StringDecoder.Decode("ᓖᓘᓟᓎᒪᓕᓕᒻᓒᓐᓑᓝ");
            this.addAllButton.Size = new System.Drawing.Size(32, 24);
            this.addAllButton.TabIndex = 5;
            this.addAllButton.Text = StringDecoder.Decode("ᒧᒧ");
			this.addAllButton.Click += new System.EventHandler(this.OnAddAllClick);
			// remove single element button
            this.removeButton.Font = new Font(ChartPicture.cjj(), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.removeButton.Location = new System.Drawing.Point(200, 72);
			this.removeButton.Name = StringDecoder.Decode("ᓖᓘᓟᓎᒵᓎᓏᓝ");
            this.removeButton.Size = new System.Drawing.Size(32, 24);
            this.removeButton.TabIndex = 2;
            this.removeButton.Text = StringDecoder.Decode("ᒥ");
			this.removeButton.Click += new System.EventHandler(this.OnRemoveClick);
			// add single element button
            this.addButton.Font = new Font(ChartPicture.cjj(), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.addButton.Location = new System.Drawing.Point(200, 104);
			this.addButton.Name = StringDecoder.Decode("ᓖᓘᓟᓎᒻᓒᓐᓑᓝ");
            this.addButton.Size = new System.Drawing.Size(32, 24);
            this.addButton.TabIndex = 3;
            this.addButton.Text = StringDecoder.Decode("ᒧ");
			this.addButton.Click += new System.EventHandler(this.OnAddClick);

			// animated elements label
            this.animatedLabel.Location = new System.Drawing.Point(248, 8);
			this.animatedLabel.Name = StringDecoder.Decode("ᓕᓊᓋᓎᓕᒚ");
            this.animatedLabel.Size = new System.Drawing.Size(120, 16);
            this.animatedLabel.TabIndex = 6;
            this.animatedLabel.Text = StringDecoder.Decode("ᒏᒪᓗᓒᓖᓊᓝᓎᓍᒉᓎᓕᓎᓖᓎᓗᓝᓜᒣ");
			// available elements label
            this.availableLabel.Location = new System.Drawing.Point(8, 6);
			this.availableLabel.Name = StringDecoder.Decode("ᓕᓊᓋᓎᓕᒛ");
            this.availableLabel.Size = new System.Drawing.Size(144, 16);
            this.availableLabel.TabIndex = 0;
            this.availableLabel.Text = StringDecoder.Decode("ᒏᒷᓘᒉᓊᓗᓒᓖᓊᓝᓎᓍᒉᓎᓕᓎᓖᓎᓗᓝᓜᒣ");

			this.separatorGroupBox.Location = new System.Drawing.Point(8, 257);
			this.separatorGroupBox.Name = StringDecoder.Decode("ᓐᓛᓘᓞᓙᒫᓘᓡᒚ");
			this.separatorGroupBox.Size = new System.Drawing.Size(416, 8);
			this.separatorGroupBox.TabIndex = 50;
			this.separatorGroupBox.TabStop = false;
			
			// form layout
            AcceptButton = this.okButton;
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            ClientSize = new System.Drawing.Size(434, 304);
            ControlBox = false;
			this.Controls.AddRange(
				new Control[] {
								  this.separatorGroupBox,
				                this.availableLabel,
                                this.animatedLabel, 
                                this.addButton, 
                                this.removeButton, 
                                this.addAllButton,
                                this.removeAllButton, 
                                this.animatedTree, 
                                this.availableTree,
                                this.cancelButton,
                                this.okButton});
            FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Name = StringDecoder.Decode("ᒪᓗᓒᓖᓊᓝᓒᓘᓗᒮᓕᓎᓖᓎᓗᓝᓜᒮᓍᓒᓝᓘᓛᒯᓘᓛᓖ");
            StartPosition = FormStartPosition.CenterScreen;
			this.Text = StringDecoder.Decode("ᒪᓗᓒᓖᓊᓝᓎᓍᒉᒮᓕᓎᓖᓎᓗᓝᓜ");
			this.KeyDown+= new KeyEventHandler(OnFormKeyDown);
			this.Load+= new EventHandler(OnFormLoad);
			this.ResumeLayout(false);
		}

		#endregion
		
		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public AnimationElementPicker() {
			// initialize form controls
			InitializeComponent();
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#endregion
		#region Events Handlers

		// OK button was pressed
		private void OnOkClick(object sender, System.EventArgs e) {
			// get animated elements from the animated elements tree
			ArrayList al = new ArrayList();
			ArrayList al3 = new ArrayList();
			// The objects and types are passed in the order of selectedIndices, keeping both lists
			// aligned pair by pair.
			foreach(int i in selectedIndices) {
				al.Add(elementObjects[i]);
				al3.Add(elementTypes[i]);
			}

			// return animated elements list
			SavedState = CommonElements.AnimationManager.a(al, al3);
 
			// set the chart to be dirty
			if(CommonElements.Chart.rb != null) CommonElements.Chart.rb.SetDirtyFlag();

			// close form
			this.Close();
		}

		// Cancel button was pressed
		private void OnCancelClick(object sender, System.EventArgs e) {
			// close form
			this.Close();
		}

		// remove all elements button was pressed
		private void OnRemoveAllClick(object sender, System.EventArgs e) {
			// Reset to the full range 0..Count-1, so each index ends up in exactly one list.
			selectedIndices.Clear();
			availableIndices.Clear();

			// add all indices
			for(int ai=0; ai<elementObjects.Count; ai++) {
				availableIndices.Add(ai);
			}

			// refill trees
			animatedTree.Nodes.Clear();
			availableTree.Nodes.Clear();
			FillTree(animatedTree,selectedIndices);
			FillTree(availableTree,availableIndices);

			UpdateButtons();
		}

		// add all elements button was pressed
		private void OnAddAllClick(object sender, System.EventArgs e) {
			// The reverse of OnRemoveAllClick: every index goes to the selected list.
			availableIndices.Clear();
			selectedIndices.Clear();

			// add all indices
			for(int ai=0; ai<elementObjects.Count; ai++) {
				selectedIndices.Add(ai);
			}

			// refill trees
			animatedTree.Nodes.Clear();
			availableTree.Nodes.Clear();
			FillTree(animatedTree,selectedIndices);
			FillTree(availableTree,availableIndices);

			UpdateButtons();
		}

		// remove single element button was pressed
		private void OnRemoveClick(object sender, System.EventArgs e) {
            if( animatedTree.SelectedNode != null )
            {
                int n = -1;
                TreeNode oldSelection = null;

                // The first child is cloned before MoveBranch removes the selected node. Its Tag
                // is used as a fallback when the selected node is a group with no Tag of its own.
                if( animatedTree.SelectedNode.FirstNode != null )
                {
                    oldSelection = (TreeNode)animatedTree.SelectedNode.FirstNode.Clone();
                }

                if( animatedTree.SelectedNode.Tag != null )
                {
                    n = (int)animatedTree.SelectedNode.Tag;
                }
 
                // move node from selected to available
                MoveBranch(animatedTree, animatedTree.SelectedNode, ref availableIndices, ref selectedIndices);

                // expand - refill available tree
                availableTree.Nodes.Clear();
                FillTree(availableTree,availableIndices);

                // find the element if possible otherwise select the parent
                TreeNode tn = FindNode(availableTree.Nodes, n);

                // A group node (Tag null, n = -1) has no match in the refilled tree. Its first
                // child is looked up instead, and the selection climbs two levels. For example, a
                // point's Marker leaf climbs through its "Point" group to the series node.
                if( tn == null && 
                    oldSelection != null && 
                    oldSelection.Tag != null
                    )
                {
                    n = (int)oldSelection.Tag;

                    tn = FindNode(availableTree.Nodes, n);

                    if( tn != null && tn.Parent != null )
                    {
                        // Parent.Parent can be null for shallow nodes. ExpandToNode accepts null
                        // and then does nothing.
                        tn = tn.Parent.Parent;
                    }
                }

                // highlight the node
                this.ExpandToNode( tn );
            }

			UpdateButtons();
		}

		// add single element button was pressed
		private void OnAddClick(object sender, System.EventArgs e) {
			// Same steps as OnRemoveClick, with the two trees and the two lists swapped.
			if( availableTree.SelectedNode != null )
			{
                int n = -1;
                TreeNode oldSelection = null;

                if( availableTree.SelectedNode.FirstNode != null )
                {
                    oldSelection = (TreeNode)availableTree.SelectedNode.FirstNode.Clone();
                }
                if( availableTree.SelectedNode.Tag != null )
                {
                    n = (int)availableTree.SelectedNode.Tag;
                }

                // move node from available to selected
                MoveBranch(availableTree, availableTree.SelectedNode, ref selectedIndices, ref availableIndices);

                // expand - refill selected elements tree
                animatedTree.Nodes.Clear();
                FillTree(animatedTree,selectedIndices);

                // find the element if possible otherwise select the parent
                TreeNode tn = FindNode(animatedTree.Nodes, n);

                if( tn == null && 
                    oldSelection != null && 
                    oldSelection.Tag != null
                    )
                {
                    n = (int)oldSelection.Tag;

                    tn = FindNode(animatedTree.Nodes, n);

                    if( tn != null && tn.Parent != null )
                    {
                        tn = tn.Parent.Parent;
                    }
                }

                // highlight the node
                this.ExpandToNode( tn );
			}

			UpdateButtons();
		}

		// form is being displayed
		private void OnFormLoad(object sender, System.EventArgs e) {
			// fill trees with elements
			FillElementLists();

			ArrayList al;
			ArrayList al2 = CommonElements.AnimationManager.a(SavedState, out al);

			selectedIndices.Clear();
			for(int i=0; i<al2.Count; i++) {
				// The saved state is decoded into two parallel lists, objects and element types,
				// and each pair is mapped back to a position in elementObjects. FindElementIndex
				// gives -1 when no entry matches.
				int index = FindElementIndex(al2[i], (DataPointAnimationElement)al[i]);
				if(index >= 0) selectedIndices.Add(index);
			}

			// The available set is every index not selected, so each element appears in exactly
			// one tree when the dialog opens.
			availableIndices = GetOtherIndices(selectedIndices);

			FillTree(availableTree,availableIndices);
			FillTree(animatedTree,selectedIndices);
		}

		/// <summary>
		/// Animated elements list box was double clicked
		/// </summary>
		private void OnAnimatedTreeDoubleClick(object sender, System.EventArgs e) {
			OnRemoveClick(sender,e);
		}

		/// <summary>
		/// Available elements list box was double clicked
		/// </summary>
		private void OnAvailableTreeDoubleClick(object sender, System.EventArgs e) {
			OnAddClick(sender,e);
		}

		/// <summary>
		/// Key was pressed in the form
		/// </summary>
		private void OnFormKeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			// close form
			if(e.KeyCode == Keys.Escape) this.Close();
		}

		/// <summary>
		/// Key was pressed in the available elements tree
		/// </summary>
		private void OnAvailableTreeKeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			// close form
			if(e.KeyCode == Keys.Escape) this.Close();
		}

		/// <summary>
		/// Key was pressed in the animated elements tree
		/// </summary>
        private void OnAnimatedTreeKeyDown( object sender, KeyEventArgs e )
        {
			// close form
            if( e.KeyCode == Keys.Escape )
                this.Close();
        }

		#endregion
		#region Misc Methods

		/// <summary>
		/// Enables or disables correct buttons due to tree contents.
		/// </summary>
		private void UpdateButtons() {
			// enable all buttons 
			this.addButton.Enabled=true;
			this.addAllButton.Enabled=true;
            this.removeButton.Enabled = true;
			this.removeAllButton.Enabled=true;
			// if available tree is empty - disable corresponding buttons
			if(this.availableTree.Nodes.Count == 0) {
				this.addButton.Enabled=false;
				this.addAllButton.Enabled=false;
			}
			// if selected tree is empty - disable corresponding buttons
			if(this.animatedTree.Nodes.Count == 0) {
				this.removeButton.Enabled=false;
				this.removeAllButton.Enabled=false;
			}
		}

		/// <summary>
		/// Fills lists of elements.
		/// </summary>
		private void FillElementLists() {
			// elementObjects and elementTypes are parallel lists, and a position in them is the
			// identity of an animated part. Index lists and node Tags store these positions, so
			// both lists must always grow together.
			foreach(Series se in CommonElements.a().a()) {
				foreach(DataPoint dp in se.Points) {
					// Each data point and each series is listed three times, once each as Point,
					// Marker and Label. Their lookups therefore have to match the type as well as
					// the reference.
					elementObjects.Add(dp);
					elementTypes.Add(DataPointAnimationElement.Point);
					elementObjects.Add(dp);
					elementTypes.Add(DataPointAnimationElement.Marker);
					elementObjects.Add(dp);
					elementTypes.Add(DataPointAnimationElement.Label);
				}
			}

			foreach(Series se in CommonElements.a().a()) {
				elementObjects.Add(se);
				elementTypes.Add(DataPointAnimationElement.Point);
				elementObjects.Add(se);
				elementTypes.Add(DataPointAnimationElement.Marker);
				elementObjects.Add(se);
				elementTypes.Add(DataPointAnimationElement.Label);
			}

			// Which area parts are offered depends on the animation kind. Fading offers the most,
			// while growing and moving offer only some.
			foreach(ChartArea ca in CommonElements.abw) {
				// fading animations affect whole charting area
				if(Animation is FadingAnimation) {
					elementObjects.Add(ca);
					elementTypes.Add(DataPointAnimationElement.All);
				}

				// fading and growing affect axis
				foreach(Axis ax in ca.Axes) {
					// fading and growing animations affect the axis and its grids
					if(Animation is FadingAnimation || Animation is GrowingAnimation) {
						elementObjects.Add(ax);
						elementTypes.Add(DataPointAnimationElement.All);
						elementObjects.Add(ax.MajorGrid);
						elementTypes.Add(DataPointAnimationElement.All);
						elementObjects.Add(ax.MinorGrid);
						elementTypes.Add(DataPointAnimationElement.All);
					}
					// only fading animations affects tick marks
					if(Animation is FadingAnimation) {
						elementObjects.Add(ax.MajorTickMark);
						elementTypes.Add(DataPointAnimationElement.All);
						elementObjects.Add(ax.MinorTickMark);
						elementTypes.Add(DataPointAnimationElement.All);
					}
					// only fading animations and moving animation affects label style
					if(Animation is FadingAnimation || Animation is MovingAnimation) {
						elementObjects.Add(ax.LabelStyle);
						elementTypes.Add(DataPointAnimationElement.All);
					}

					// only fading animations and growing animations affects strip lines
					if(Animation is FadingAnimation || Animation is GrowingAnimation) {
						foreach(StripLine sl in ax.StripLines) {
							elementObjects.Add(sl);
							elementTypes.Add(DataPointAnimationElement.All);
						}
					}

					// only fading animations and growing animations affects interlacing
					if(Animation is FadingAnimation || Animation is GrowingAnimation) {
						if(ax.Interlaced) {
							// An interlaced axis lists its StripLines collection as a single
							// element, separate from the individual strip lines.
							elementObjects.Add(ax.StripLines);
							elementTypes.Add(DataPointAnimationElement.All);
						}
					}
				}
			}

			// fading and moving animation affects titles
			if(Animation is FadingAnimation || Animation is MovingAnimation) {
				foreach(Title ti in CommonElements.ChartPicture.Titles) {
					elementObjects.Add(ti);
					elementTypes.Add(DataPointAnimationElement.All);
				}
			}

			// fading animation affets annotations
			if(Animation is FadingAnimation) {
				foreach(Annotation an in CommonElements.ChartPicture.Annotations) {
					elementObjects.Add(an);
					elementTypes.Add(DataPointAnimationElement.All);
				}
			}

			// fading and moving animation affets legends
			if(Animation is FadingAnimation || Animation is MovingAnimation) {
				foreach(Legend le in CommonElements.ChartPicture.Legends) {
					elementObjects.Add(le);
					elementTypes.Add(DataPointAnimationElement.All);
				}
			}
		}

		/// <summary>
		/// Returns the index of the animated elements list 
		/// having the required reference and type.
		/// </summary>
		/// <param name="ob">Reference of the object.</param>
		/// <param name="am">Type of the animated element.</param>
		private int FindElementIndex(object ob, DataPointAnimationElement am) {
			int counter = 0;
			foreach(object o2 in elementObjects) {
				if(o2 == ob) {
					if(o2 is DataPoint || o2 is Series){
						if((DataPointAnimationElement)elementTypes[counter] == am) return counter;
					}
					else {
						return counter;
					}
				}
				counter++;
			}
			return -1;
		}

		/// <summary>
		/// Reference and type of the animated element 
		/// located by the index in the animated elements list.
		/// </summary>
		/// <param name="i">Index of the element.</param>
		/// <param name="re">Type of the element.</param>
		private object GetElement(int i, out DataPointAnimationElement re) {
			re = DataPointAnimationElement.Point;
			object ob = null;
			for(int k=0; k<elementObjects.Count; k++) {
				if(k==i) {
					ob = elementObjects[k];
					re = (DataPointAnimationElement)elementTypes[k];
				}
			}
			return ob;
		}

		/// <summary>
		/// Returns an array of indecies different to the input array indicies.
		/// </summary>
		private ArrayList GetOtherIndices(ArrayList indices) {
			ArrayList t = new ArrayList();
			for(int ai = 0; ai<elementObjects.Count; ai++) {
				bool found=false;
				foreach(int index in indices) {
					if(index==ai) {
						found = true;
					}
				}
				if(!found) {
					t.Add(ai);
				}
			}

			return t;
		}

		/// <summary>
		/// Checks if the animated element should be added.
		/// </summary>
		private bool ContainsElement(object o, DataPointAnimationElement p, ArrayList indices) {
			DataPointAnimationElement dp;
			foreach(int i in indices) {
				object o2 = this.GetElement(i, out dp);
				if(o2 == o && dp == p) return true;
			}
			return false;
		}
		
		/// <summary>
		/// Checks in list of animated objects indicies.
		/// </summary>
		private bool ContainsIndex(int n, ArrayList indices) {
			foreach(int i in indices) {
				if(n == i) return true;
			}
			return false;
		}
		#endregion
		#region Trees Treament methods

		/// <summary>
		/// Deleting all nulls from tree nodes collection
		/// </summary>
		private void RemoveNulls(ref TreeNode[] ar) {
			int n = 0;
			foreach(TreeNode t in ar) {
				if(t != null) n++;
			}
			TreeNode[] rt = new TreeNode[n];
			int k = 0;
			foreach(TreeNode t in ar) {
				if(t != null) {
					rt[k] = t;
					k++;
				}
			}
			ar = rt;
		}

		/// <summary>
		/// Filling the tree with animated elements
		/// </summary>
		/// <param name="tr">Tree to fill</param>
		/// <param name="indices">List of indicies of the animated elements which should be added</param>
		private void FillTree(TreeView tr, ArrayList indices) {
			// process each series
			foreach(Series se in CommonElements.a().a()) {
#region SERIES
				// Slots 0–2 hold the series' own Label, Marker and Point nodes. Slot 3 onward
				// holds one slot per data point, filled only when that point has a part in this
				// list.
				TreeNode[] ar = new TreeNode[se.Points.Count + 3];

				// series label point
				if(this.ContainsElement(se, DataPointAnimationElement.Label, indices)) {
					ar[0] = new TreeNode(StringDecoder.Decode("ᒵᓊᓋᓎᓕᓜ"));
					ar[0].Tag = this.FindElementIndex(se, DataPointAnimationElement.Label);
				}

				// series marker
				if(this.ContainsElement(se, DataPointAnimationElement.Marker, indices)) {
					ar[1] = new TreeNode(StringDecoder.Decode("ᒶᓊᓛᓔᓎᓛᓜ"));
					ar[1].Tag = this.FindElementIndex(se, DataPointAnimationElement.Marker);
				}

				// series itself
				if(this.ContainsElement(se, DataPointAnimationElement.Point, indices)) {
					ar[2] = new TreeNode(StringDecoder.Decode("ᒹᓘᓒᓗᓝᓜ"));
					ar[2].Tag = this.FindElementIndex(se, DataPointAnimationElement.Point);
				}

				int th = 3;
				// each data point of a series
				foreach(DataPoint dp in se.Points) {
					TreeNode[] ar2 = new TreeNode[3];
					bool make = false;
					// if data point has an element
					if(this.ContainsElement(dp, DataPointAnimationElement.Marker, indices)) {
						ar2[0] = new TreeNode(StringDecoder.Decode("ᒶᓊᓛᓔᓎᓛ"));
						ar2[0].Tag = this.FindElementIndex(dp, DataPointAnimationElement.Marker);
						make = true;
					}
					if(this.ContainsElement(dp, DataPointAnimationElement.Label, indices)) {
						ar2[1] = new TreeNode(StringDecoder.Decode("ᒵᓊᓋᓎᓕ"));
						ar2[1].Tag = this.FindElementIndex(dp, DataPointAnimationElement.Label);
						make = true;
					}
					if(this.ContainsElement(dp, DataPointAnimationElement.Point, indices)) {
						ar2[2] = new TreeNode(StringDecoder.Decode("ᒹᓘᓒᓗᓝ"));
						ar2[2].Tag = this.FindElementIndex(dp, DataPointAnimationElement.Point);
						make = true;
					}

					if(this.ContainsElement(dp, DataPointAnimationElement.All, indices)) {
						make = true;
					}

					// if it does - add it
					if(make) {
						this.RemoveNulls(ref ar2);
						// th starts at 3, so th-2 numbers the points from 1. The first point is
						// shown as 1.
						ar[th] = new TreeNode(StringDecoder.Decode("ᒹᓘᓒᓗᓝᒑ") + (th-2) + StringDecoder.Decode("ᒒ"),ar2);
					}
					// data point goes next
					th++;
				}
				// tree null removal
				this.RemoveNulls(ref ar);

				// series itself also 
				if(ar.Length > 0 || this.ContainsElement(se, DataPointAnimationElement.Point, indices)) {
					TreeNode tn = new TreeNode(StringDecoder.Decode("ᒼᓎᓛᓒᓎᓜᒑ") + se.Name + StringDecoder.Decode("ᒒ"),ar);
					tr.Nodes.Add(tn);
				}
#endregion
			}

			// process all charting areas
			foreach(ChartArea ca in CommonElements.abw) {
#region CHART AREA
				// Slots 0–3 hold the X, Y, X2 and Y2 axes, and slot 4 holds the area itself.
				// RemoveNulls drops the slots that were not used.
				TreeNode[] ar = new TreeNode[5];
				bool make = false;

				// x axis
				TreeNode[] ar2 = this.GetAxisNodes(ca.AxisX, indices);
				if(ar2.Length > 0 || this.ContainsElement(ca.AxisX, DataPointAnimationElement.All, indices)) {
					make = true;
					ar[0] = new TreeNode(StringDecoder.Decode("ᒪᓡᓒᓜᓁ"),ar2);
				}

				// y axis
				ar2 = this.GetAxisNodes(ca.AxisY, indices);
				if(ar2.Length > 0 || this.ContainsElement(ca.AxisY, DataPointAnimationElement.All, indices)) {
					make = true;
					ar[1] = new TreeNode(StringDecoder.Decode("ᒪᓡᓒᓜᓂ"),ar2);
				}

				// x2 axis
				ar2 = this.GetAxisNodes(ca.AxisX2, indices);
				if(ar2.Length > 0 || this.ContainsElement(ca.AxisX2, DataPointAnimationElement.All, indices)) {
					make = true;
					ar[2] = new TreeNode(StringDecoder.Decode("ᒪᓡᓒᓜᓁᒛ"),ar2);
				}

				// y2 axis
				ar2 = this.GetAxisNodes(ca.AxisY2, indices);
				if(ar2.Length > 0 || this.ContainsElement(ca.AxisY2, DataPointAnimationElement.All, indices)) {
					make = true;
					ar[3] = new TreeNode(StringDecoder.Decode("ᒪᓡᓒᓜᓂᒛ"),ar2);
				}

				// charting area itself
				if(this.ContainsElement(ca, DataPointAnimationElement.All, indices)) {
					ar[4] = new TreeNode(StringDecoder.Decode("ᒹᓕᓘᓝᓝᓒᓗᓐᒉᒪᓛᓎᓊ"));
					ar[4].Tag = this.FindElementIndex(ca, DataPointAnimationElement.All);
					make = true;
				}
				
				// if applicable - add
				if(make) {
					this.RemoveNulls(ref ar);
					TreeNode tn = new TreeNode(StringDecoder.Decode("ᒬᓑᓊᓛᓝᒪᓛᓎᓊᒑ") + ca.Name + StringDecoder.Decode("ᒒ"),ar);
					tr.Nodes.Add(tn);
				}
#endregion
			}

			// process titles
#region TITLES
			TreeNode[] ar3 = new TreeNode[CommonElements.ChartPicture.Titles.Count];
			for(int ai=0; ai<CommonElements.ChartPicture.Titles.Count; ai++) {
				Title ti = CommonElements.ChartPicture.Titles[ai];
				if(this.ContainsElement(ti, DataPointAnimationElement.All, indices)) {
					// Titles, annotations and legends are numbered by their 0-based position in
					// the chart collection.
					ar3[ai] = new TreeNode(StringDecoder.Decode("ᒽᓒᓝᓕᓎᒑ") + ai + StringDecoder.Decode("ᒒ"));
					ar3[ai].Tag = this.FindElementIndex(ti, DataPointAnimationElement.All);
				}
			}
			this.RemoveNulls(ref ar3);
			if(ar3.Length > 0) {
				TreeNode tn = new TreeNode(StringDecoder.Decode("ᒽᓒᓝᓕᓎᓜ"),ar3);
				tr.Nodes.Add(tn);
			}
#endregion

			// process annotations
#region ANNOTATIONS
			ar3 = new TreeNode[CommonElements.ChartPicture.Annotations.Count];
			for(int ai=0; ai<CommonElements.ChartPicture.Annotations.Count; ai++) {
				Annotation ti = CommonElements.ChartPicture.Annotations[ai];
				if(this.ContainsElement(ti, DataPointAnimationElement.All, indices)) {
					ar3[ai] = new TreeNode(StringDecoder.Decode("ᒪᓗᓗᓘᓝᓊᓝᓒᓘᓗᒑ") + ai + StringDecoder.Decode("ᒒ"));
					ar3[ai].Tag = this.FindElementIndex(ti, DataPointAnimationElement.All);
				}
			}
			this.RemoveNulls(ref ar3);
			if(ar3.Length > 0) {
				TreeNode tn = new TreeNode(StringDecoder.Decode("ᒪᓗᓗᓘᓝᓊᓝᓒᓘᓗᓜ"),ar3);
				tr.Nodes.Add(tn);
			}
#endregion
			// process legends
#region LEGENDS
			ar3 = new TreeNode[CommonElements.ChartPicture.Legends.Count];
			for(int ai=0; ai<CommonElements.ChartPicture.Legends.Count; ai++) {
				Legend ti = CommonElements.ChartPicture.Legends[ai];
				if(this.ContainsElement(ti, DataPointAnimationElement.All, indices)) {
					ar3[ai] = new TreeNode(StringDecoder.Decode("ᒵᓎᓐᓎᓗᓍᒑ") + ai + StringDecoder.Decode("ᒒ"));
					ar3[ai].Tag = this.FindElementIndex(ti, DataPointAnimationElement.All);
				}
			}
			this.RemoveNulls(ref ar3);
			if(ar3.Length > 0) {
				TreeNode tn = new TreeNode(StringDecoder.Decode("ᒵᓎᓐᓎᓗᓍᓜ"),ar3);
				tr.Nodes.Add(tn);
			}
#endregion
			// A Tag holds an index that FindElementIndex looked up independently of this list. A
			// Tag not in the list is cleared so that moving its node cannot transfer an index the
			// tree does not own.
			this.ClearInvalidTags(tr.Nodes, indices);
		}

		/// <summary>
		/// Deletes all wrong nodes.
		/// </summary>
		private void ClearInvalidTags(TreeNodeCollection tn, ArrayList indices) {
			foreach(TreeNode t in tn) {
				if(t.Tag != null) {
					if(!this.ContainsIndex((int)t.Tag, indices)) {
						t.Tag = null;
					}
				}		
				if(t.Nodes.Count > 0) {
					this.ClearInvalidTags(t.Nodes, indices);
				}
			}
		}

		/// <summary>
		/// Sets tree nodes for the axis and its sub elements
		/// </summary>
		private TreeNode[] GetAxisNodes(Axis ax, ArrayList indices) {
			// Slots hold the axis, its major and minor grids, its major and minor tick marks, its
			// labels, a group of individual strip lines, and the interlaced strip-line collection,
			// in that order.
			TreeNode[] ts = new TreeNode[8];

			if(this.ContainsElement(ax, DataPointAnimationElement.All, indices)) {
				ts[0] = new TreeNode(StringDecoder.Decode("ᒪᓡᓒᓜᒉᒵᓒᓗᓎ"));
				ts[0].Tag = this.FindElementIndex(ax, DataPointAnimationElement.All);
			}
			if(this.ContainsElement(ax.MajorGrid, DataPointAnimationElement.All, indices)) {
				ts[1] = new TreeNode(StringDecoder.Decode("ᒶᓊᓓᓘᓛᒉᒰᓛᓒᓍᓕᓒᓗᓎᓜ"));
				ts[1].Tag = this.FindElementIndex(ax.MajorGrid, DataPointAnimationElement.All);
			}
			if(this.ContainsElement(ax.MinorGrid, DataPointAnimationElement.All, indices)) {
				ts[2] = new TreeNode(StringDecoder.Decode("ᒶᓒᓗᓘᓛᒉᒰᓛᓒᓍᓕᓒᓗᓎᓜ"));
				ts[2].Tag = this.FindElementIndex(ax.MinorGrid, DataPointAnimationElement.All);
			}
			if(this.ContainsElement(ax.MajorTickMark, DataPointAnimationElement.All, indices)) {
				ts[3] = new TreeNode(StringDecoder.Decode("ᒶᓊᓓᓘᓛᒉᒽᓒᓌᓔᒉᒶᓊᓛᓔ"));
				ts[3].Tag = this.FindElementIndex(ax.MajorTickMark, DataPointAnimationElement.All);
			}
			if(this.ContainsElement(ax.MinorTickMark, DataPointAnimationElement.All, indices)) {
				ts[4] = new TreeNode(StringDecoder.Decode("ᒶᓒᓗᓘᓛᒉᒽᓒᓌᓔᒉᒶᓊᓛᓔ"));
				ts[4].Tag = this.FindElementIndex(ax.MinorTickMark, DataPointAnimationElement.All);
			}

			if(this.ContainsElement(ax.LabelStyle, DataPointAnimationElement.All, indices)) {
				ts[5] = new TreeNode(StringDecoder.Decode("ᒪᓡᓒᓜᒉᒵᓊᓋᓎᓕᓜ"));
				ts[5].Tag = this.FindElementIndex(ax.LabelStyle, DataPointAnimationElement.All);
			}
			if(ax.StripLines.Count > 0) {
				TreeNode[] t = new TreeNode[ax.StripLines.Count];
				for(int ai = 0; ai<ax.StripLines.Count; ai++) {
					if(this.ContainsElement(ax.StripLines[ai], DataPointAnimationElement.All, indices)) {
						t[ai] = new TreeNode(StringDecoder.Decode("ᒼᓝᓛᓒᓙᒉᒵᓒᓗᓎ"));
						t[ai].Tag = this.FindElementIndex(ax.StripLines[ai], DataPointAnimationElement.All);
					}
				}
				this.RemoveNulls(ref t);
				if(t.Length > 0) {
					ts[6] = new TreeNode(StringDecoder.Decode("ᒼᓝᓛᓒᓙᒉᒵᓒᓗᓎᓜ"), t);
				}
			}
			if(this.ContainsElement(ax.StripLines, DataPointAnimationElement.All, indices)) {
				ts[7] = new TreeNode(StringDecoder.Decode("ᒲᓗᓝᓎᓛᓕᓊᓌᓎᓍᒉᒼᓝᓛᓒᓙᓕᓒᓗᓎᓜ")); 
				ts[7].Tag = this.FindElementIndex(ax.StripLines, DataPointAnimationElement.All);
			}
			
			this.RemoveNulls(ref ts);
			return ts;
		}

		/// <summary>
		/// Deletes input index from the indicies array.
		/// </summary>
		private ArrayList RemoveIndex(ArrayList indices, int n) {
			ArrayList bf = new ArrayList();
			foreach(int i in indices) {
				if(i != n) {
					bf.Add(i);
				}
			}
			return bf;
		}

		/// <summary>
		/// Moves tree branch from a tree to another one.
		/// </summary>
		private void MoveBranch( TreeView trv, TreeNode tn, ref ArrayList arr, ref ArrayList arr2 ) {
			int n;
			if(tn.Nodes == null) {
				n = (int)tn.Tag;

				// transfer information to the target list
				arr.Add(n);
				arr2 = RemoveIndex(arr2,n);

				// clear the tag
                tn.Tag = null;
			} else {
				// Children are handled before the node itself, so the whole branch is emptied of
				// tags before it is removed from the tree.
				MoveChildren(trv, tn, ref arr, ref arr2);
			}

			// The parent is saved before Remove, because Parent is null afterwards and it is
			// needed to prune the empty group nodes above.
			TreeNode tn2 = tn.Parent;
			tn.Remove();

			// Walks upward and removes each ancestor left with no tag and no children, so the
			// source tree keeps no empty groups.
			RemoveUnneededNode(tn2);
		}

        /// <summary>
        /// Expands the node and every ancestor, root first, so the node becomes visible.
        /// </summary>
        private void ExpandToNode(TreeNode node)
        {
            if(node == null) return;

            if( node.Parent != null ) 
            {
                ExpandToNode(node.Parent);
            }
            node.Expand();
        }

        /// <summary>
        /// Depth-first search. Returns the first node whose Tag equals the index, or null when none
        /// matches.
        /// </summary>
        private TreeNode FindNode(TreeNodeCollection nodes, int tag)
        {
            if (nodes == null) return null;

            foreach(TreeNode nexNode in nodes )
            {
                if( nexNode.Tag != null && (int)nexNode.Tag == tag)
                {
                    return nexNode;
                }
                if(nexNode.Nodes != null) 
                {
                    TreeNode curNode = FindNode(nexNode.Nodes, tag);
                    if(curNode != null) 
                    {
                        return curNode;
                    }
                }
            }
            return null;
        }

		/// <summary>
		/// Recursively moves every tagged index in the branch from the second list to the first and
		/// clears the tags, so a later pass cannot move the same index twice.
		/// </summary>
		private void MoveChildren( TreeView p1, TreeNode p2, ref ArrayList p3, ref ArrayList p4 )
		{
			if( p2.Nodes != null )
			{
				foreach( TreeNode tn in p2.Nodes )
				{
                    this.MoveChildren( p1, tn, ref p3, ref p4 );
                }
			}

			if( p2.Tag != null )
			{
				int n = (int)p2.Tag;

				// transfer information to the target list
				p3.Add(n);
				// RemoveIndex returns a new list, so the caller's field is replaced through ref
				// rather than changed in place.
				p4 = RemoveIndex(p4,n);

				// clear the tag
				p2.Tag = null;
			}
		}

        /// <summary>
        /// Deletes tree node if it is no longer needed. 
        /// It is considered to be no more needed if
        /// it has no tags and no child nodes.
        /// </summary>
        private void DeleteUnneededNode(TreeNode node)
        {
            if(node != null && node.Tag == null && node.Nodes.Count == 0)
            {
                TreeNode parent = node.Parent;
                node.Remove();
                RemoveUnneededNode(parent);
            }
        }

		/// <summary>
		/// Deletes a tree node if it is no longer needed.
		/// </summary>
		private void RemoveUnneededNode( TreeNode tn ) {
			// if there are no childs
			if(tn != null && tn.Tag == null && tn.Nodes.Count == 0) {
				TreeNode ba = tn.Parent;
				tn.Remove();
				RemoveUnneededNode(ba);
			}
		}

		#endregion

	}
}
