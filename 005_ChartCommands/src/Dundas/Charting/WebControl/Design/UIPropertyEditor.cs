using System.ComponentModel.Design;
using System.ComponentModel;
using System.Web.UI;
using System.Drawing.Design;
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Dundas.Charting.WebControl.Design
{
	///<summary>
	/// Provides an UI list item editor.
	///</summary>
    [SuppressMessage("Microsoft.Design", "CA1001", Justification = "Reviewed. No Need to override and call Dispose on base classes.")]
    internal class UIPropertyEditor : UITypeEditor
    {
       
        #region Member Fields
        /// <summary>
        /// The Context for this editing instance.
        /// </summary>
        private ITypeDescriptorContext currentContext;
       
       
        /// <summary>
        /// Determines whether change events should be ignored.
        /// </summary>
        private bool ignoreChangedEvents;

        /// <summary>
        /// Determines whether changing events should be ignored.
        /// </summary>
        private bool ignoreChangingEvents;


        /// <summary>
        /// Index of the edited item in an collection.
        /// </summary>
        private int itemIndex = -1;

        /// <summary>
        /// Handed to the dialog's property grid as its site.
        /// </summary>
        private ISite site;
        #endregion

        #region Constructors

        internal UIPropertyEditor() 
        {
          
        }

        #endregion

        #region Properties

        /// <summary>
        /// -1 means the value is edited as a whole. Otherwise the value must be an IList and this
        /// selects the element; the dialog and TransactionName both throw for an index outside the
        /// list.
        /// </summary>
        internal int ItemIndex
        {
            get { return this.itemIndex; }
            set { this.itemIndex = value; }
        }

        /// <summary>
        /// The Context for this editing instance.
        /// </summary>
        internal ITypeDescriptorContext Context
        {
            get { return this.currentContext; }
            set { this.currentContext = value; }
        }

        internal ISite Site
        {
            get { return this.site; }
            set { this.site = value; }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Create and initialize the UIPropertyEditorForm.
        /// </summary>
        /// <returns>The initialized form.</returns>
        private UIPropertyEditorForm CreateEditorForm()
        {
            UIPropertyEditorForm form = new UIPropertyEditorForm(this);
            return form;
        }

        /// <summary>
        /// Retrieves the edit style of this editor.
        /// </summary>
        /// <param name="context">Not used.</param>
        /// <returns>The Modal style.</returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal makes the grid show an ellipsis button that opens the dialog through
            // EditValue.
            return UITypeEditorEditStyle.Modal;
           
        }


        private string TransactionName(object value)
        {
            Object o = value;
            // Same selection rule as the dialog's EditValueChanged. Keep the two in step, or the
            // undo entry can name a different item than the one edited.
            if (value is IList)
            {
                IList list = (IList)value;
                if ((ItemIndex != -1) && (list.Count > ItemIndex))
                {
                    o = list[ItemIndex];
                }
                else
                {
                    throw new ArgumentException("List index is out of range");
                }
            }

            PropertyDescriptor p = TypeDescriptor.GetProperties(o).Find("Name", true);
            if (p != null)
            {
                // Comma-separated here, hyphen in the dialog caption. E.g. Foo named A yields the
                // undo entry "Chart object Foo,A".
                return String.Format("{0},{1}", o.GetType().Name, p.GetValue(o).ToString());
            }

            return o.GetType().Name;
        
        }


        /// <summary>
        /// Edits the specified value using the specified context and provides an editor window.
        /// </summary>
        /// <param name="context">The current context for this editor.</param>
        /// <param name="provider">The programmatically settable object that the editor may use to obtain necessary external services.</param>
        /// <param name="value">The object to edit.</param>
        /// <returns>The indicating whether the control will accept this value or provide a new one.</returns>
        public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {
            // With no provider or no editor service, no dialog is shown and the value comes back
            // unchanged.
            if (provider != null)
            {
                IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (service == null)
                    return value;

                // The context is stored before GetService is used, because GetService resolves
                // through it. The flags are reset so each session forwards at most one changing
                // and one changed notification.
                currentContext = context;
                ignoreChangingEvents = false;
                ignoreChangedEvents = false;
                bool needCommit = true;

                UIPropertyEditorForm editorForm = this.CreateEditorForm();
                DesignerTransaction transaction = null;
                IComponentChangeService changeService = null;

                // With no designer host there is no undo transaction and no change subscription,
                // but the dialog still runs.
                IDesignerHost host = (IDesignerHost)this.GetService(typeof(IDesignerHost));
                try
                {
                    try
                    {
                        // The name is built before anything is subscribed. An out-of-range index
                        // throws here, and the finally block still disposes the form.
                        if (host != null)
                        {
                            //Create transaction for Undo/Redo
                            transaction = host.CreateTransaction(String.Format("Chart object {0}",TransactionName(value)));
                        }

                    }
                    catch(CheckoutException ce)
                    {
                        // A cancelled checkout ends the edit with the original value. Any other
                        // checkout failure propagates.
                        if (ce == CheckoutException.Canceled)
                        {
                            return value;
                        }
                        else
                        { 
                            throw ce; 
                        }
                    }
                
                    changeService = (host != null ? (IComponentChangeService)host.GetService(typeof(IComponentChangeService)) : null);
                    if (changeService != null)
                    {
                        // Active only while the dialog is open. Changes to other components made
                        // through the grid are reported as a change of the edited instance.
                        changeService.ComponentChanged += new ComponentChangedEventHandler(this.OnComponentChanged);
                        changeService.ComponentChanging += new ComponentChangingEventHandler(this.OnComponentChanging);

                    }


                    editorForm.EditValue = value;

                    if (editorForm.ShowEditorDialog(service) == DialogResult.OK)
                    {
                        value = editorForm.EditValue;
                    }
                    else
                    {
                        // The finally block then cancels the transaction instead of committing it.
                        needCommit = false;
                    }
                }
                finally
                {
                    editorForm.EditValue = null;
                    if (transaction != null)
                    {
                        if (needCommit)
                        {
                            transaction.Commit();
                        }
                        else
                        {
                            transaction.Cancel();
                        }
                    }
                    if (changeService != null)
                    {
                        // Removal with a new delegate works because delegates compare by target
                        // and method. Without it this editor would keep receiving designer change
                        // events after the dialog closes.
                        changeService.ComponentChanged -= new ComponentChangedEventHandler(this.OnComponentChanged);
                        changeService.ComponentChanging -= new ComponentChangingEventHandler(this.OnComponentChanging);

                    }
                    editorForm.Dispose();
                }
            }
            return value;
        }

        /// <summary>
        /// Rejects any component changed events raised as a result of directly modifying application code in our dialogs or controls.
        /// </summary>
        /// <param name="sender">Not used.</param>
        /// <param name="e">Not used.</param>
        private void OnComponentChanged(object sender, ComponentChangedEventArgs e)
        {
            // Only the first change to a component other than the edited instance is forwarded,
            // once, on the context. The flag stays set until the next EditValue call.
            if (!ignoreChangedEvents && sender != Context.Instance)
            {
                ignoreChangedEvents = true;
                Context.OnComponentChanged();
            }
        }

        /// <summary>
        /// Rejects any component changing events raised as a result of directly modifying application code in our dialogs or controls.
        /// </summary>
        /// <param name="sender">Not used.</param>
        /// <param name="e">Not used.</param>
        private void OnComponentChanging(object sender, ComponentChangingEventArgs e)
        {
            if (!ignoreChangingEvents && sender != Context.Instance)
            {
                ignoreChangingEvents = true;
                // notify our we are going to change this component
                Context.OnComponentChanging();
            }
        }

        /// <summary>
        /// Attempts to retrieve the services provided by all the components in our super-class.
        /// </summary>
        /// <param name="serviceType">The type of service to retrieve.</param>
        /// <returns>A service provided by the component or null if this service is not available.</returns>
        internal object GetService(Type serviceType)
        {
            // Context is null until EditValue stores one, so services resolve to null outside an
            // edit session.
            if (Context != null)
            {
                return Context.GetService(serviceType);
            }
            else
            {
                return null;
            }
        }
        #endregion
    }
}
