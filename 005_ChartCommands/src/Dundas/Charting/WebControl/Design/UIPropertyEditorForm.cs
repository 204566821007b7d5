/*
 * Shows one chart object in a modal property grid on behalf of a UIPropertyEditor. The editor
 * creates the form and sets EditValue, which selects either the value itself or the list element
 * at the editor's ItemIndex. It also builds the caption from the selected object's type and Name
 * property. ShowEditorDialog then displays the form through the editor service. Each grid change
 * marks the hosting control designer dirty and refreshes its design-time HTML. The window bounds
 * are kept in a static field, so the next dialog reopens with the same size and position.
 */
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using Dundas.Charting.WebControl.Design;
using System.Drawing;
using System.Drawing.Design;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Dundas.Charting.WebControl.Design
{
    /// <summary>
    /// Provides an UI property editor form.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001", Justification = "Reviewed. No Need to override and call Dispose on base classes.")]
    internal partial class UIPropertyEditorForm : System.Windows.Forms.Form
    {
        #region Member Fields

        /// <summary>
        /// Parent editor.
        /// </summary>
        private UIPropertyEditor editor;

        /// <summary>
        /// Holds what the editor passed in, which may be a whole list of which only the element at
        /// ItemIndex is shown.
        /// </summary>
        private object editValue;

        /// <summary>
        /// Position of the windows saved between two invocation.
        /// </summary>
        static Rectangle savedBounds = Rectangle.Empty;

        #endregion

        #region Construction and initializing methods

        /// <summary>
        /// The default constructor. Constructs an empty form.
        /// </summary>
        internal UIPropertyEditorForm()
            : base()
        {
            // Runs first, so the saved bounds below override the CenterParent start position that
            // it sets.
            this.InitializeComponent();

            // Set the size of the form if we've been previously initialized
            if (!savedBounds.IsEmpty)
            {
                // Manual placement is required, or the restored location would be replaced by
                // centering when the dialog is shown.
                this.StartPosition = FormStartPosition.Manual;
                this.Bounds = savedBounds;
            }
        }
     

        /// <summary>
        /// Constructs a new <see cref="UIPropertyEditorForm"/>.
        /// </summary>
        /// <param name="editor">Parent editor.</param>
        internal UIPropertyEditorForm(UIPropertyEditor editor)
            : this()
        {
            this.editor = editor;
            // The editor is dereferenced here, so this constructor needs a non-null editor.
            this.propertyGrid.Site = this.editor.Site;
        }

        #endregion
      
        #region Properties

        internal object EditValue
        {
            get { return this.editValue; }
            set
            {
                this.editValue = value;
                // Every assignment, including the null the editor sets after the dialog closes,
                // refreshes the grid and caption at once.
                EditValueChanged();
            }
        }

        internal int ItemIndex
        {
            // Read live from the editor, so a later ItemIndex change only takes effect the next
            // time EditValue is set.
            get { return this.editor.ItemIndex; }
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Overridden. Reset the Form's location if the editor has been previously invoked.
        /// </summary>
        /// <param name="e">Not used.</param>
        protected override void OnParentChanged(EventArgs e)
        {
            // The form follows the parent's location only once a previous closing has stored
            // bounds.
            if (!savedBounds.IsEmpty && this.Parent != null)
            {
                this.Location = this.Parent.Location;
            }
        }
        #endregion 

        #region Internal methods

        internal DialogResult ShowEditorDialog(IWindowsFormsEditorService service)
        {
            if (service != null)
                return service.ShowDialog(this);
            // Without a service nothing is shown and Cancel is returned, so the caller treats the
            // edit as not accepted.
            return DialogResult.Cancel;
        }

        private void EditValueChanged()
        {
            // Clearing first means a null value leaves the grid empty and the caption unchanged.
            this.propertyGrid.SelectedObject = null;
            if (this.editValue != null)
            {
                Object o = this.editValue;
                if (this.editValue is IList)
                {
                    IList list = (IList)this.editValue;
                    // With a three-item list, ItemIndex 2 selects list[2], while ItemIndex -1 or 3
                    // throws and leaves the grid cleared.
                    if ((ItemIndex != -1) && (list.Count > ItemIndex))
                    {
                        o = list[ItemIndex];
                        this.propertyGrid.SelectedObject = o;
                    }
                    else
                    {
                        throw new ArgumentException("List index is out of range");
                    }
                }
                else
                {
                    this.propertyGrid.SelectedObject = o;
                }

                // The caption is the type name, a dash and the Name value; objects without a Name
                // property show only their type name.
                PropertyDescriptor p = TypeDescriptor.GetProperties(o).Find("Name", true);
                if (p != null)
                {
                    this.caption.Text = String.Format("{0}-{1}", o.GetType().Name, p.GetValue(o).ToString());
                }
                else
                {
                    this.caption.Text = o.GetType().Name;
                }
            }
        }
        #endregion 


        private void propertyGrid_PropertyValueChanged(Object s, PropertyValueChangedEventArgs e)
        {
            IDesignerHost host = this.editor.GetService(typeof(IDesignerHost)) as IDesignerHost;
            // Changes reach the design surface only when the edited instance is an IComponent
            // whose designer is a ControlDesigner.
            if (host != null && this.editor.Context.Instance is IComponent)
            {
                System.Web.UI.Design.ControlDesigner ctlDesigner = host.GetDesigner((IComponent)this.editor.Context.Instance) as System.Web.UI.Design.ControlDesigner;
                if (ctlDesigner != null)
                {
                    // The designer is marked dirty before the refresh, so the regenerated
                    // design-time HTML reflects the edited value.
                    ctlDesigner.IsDirty = true;
                    ctlDesigner.UpdateDesignTimeHtml();
                }
            }
        }

        private void UIPropertyEditorForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // This field is static, so the stored bounds are shared by every later instance of the
            // form.
            savedBounds = this.Bounds;
        }

        
    }
}
