using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SyvonixVista;
using SyvonixExchange;
using SyvonixUsers;
using System.Collections;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace AVTasksManager
{
    /// <summary>
    /// Maximized form showing one row per user and email in the pool. Pool events set each row's
    /// status.
    /// </summary>
    public class frmMailSender : Form
    {
        #region Controls

        private System.ComponentModel.IContainer components;

        internal System.Windows.Forms.GroupBox GroupBox1;
        internal System.Windows.Forms.ListView lstEmailing;
        internal System.Windows.Forms.ColumnHeader CHMailSender0;
        internal System.Windows.Forms.ColumnHeader CHMailSender1;
        internal System.Windows.Forms.ColumnHeader CHMailSender2;
        internal System.Windows.Forms.ColumnHeader CHMailSender3;
        internal System.Windows.Forms.ColumnHeader CHMailSender4;
        internal System.Windows.Forms.StatusBar sbStatus;
        internal System.Windows.Forms.StatusBarPanel sbGlobalStatus;

        #endregion Controls

        #region Attributes

        /// <summary>
        /// The column index for the username value.
        /// </summary>
        private const int IDX_COLUMN_USERNAME = 0;

        /// <summary>
        /// The column index for the user email address value.
        /// </summary>
        private const int IDX_COLUMN_USEREMAIL = 1;

        /// <summary>
        /// The column index for the emailing mail object value.
        /// </summary>
        private const int IDX_COLUMN_EMAILNAME = 2;

        /// <summary>
        /// The column index for the emailing status value.
        /// </summary>
        private const int IDX_COLUMN_STATUS = 3;

        /// <summary>
        /// The number of columns.
        /// </summary>
        private const int COLUMN_COUNT = 4;

        /// <summary>
        /// Mailing objects and users pool.
        /// </summary>
        private csEmailPool m_MailPoolInstance;

        /// <summary>
        /// Collection of items used to easily retrieved a ListViewItem from a key like : 
        /// UserId(Integer) - EmailId(Integer)
        /// </summary>
        private Hashtable m_ItemByKey;

        /// <summary>
        /// The current ListView item being sent.
        /// </summary>
        private ListViewItem m_MyCurrentItem;

        #endregion Attributes

        #region Constructor

        /// <summary>
        /// Creates a new instance of the <see cref="frmMailSender"/> class.
        /// </summary>
        public frmMailSender()
        {
            //Load initial visual properties
            Load += new EventHandler(this.frmMailSender_Load);
            // Closing is handled so that a user close hides the form instead of destroying it.
            Closing += new System.ComponentModel.CancelEventHandler(this.frmMailSender_Closing);

            //Create the mailing pool and the item collection
            m_MailPool = new csEmailPool();
            m_ItemByKey = new Hashtable();

            //Inits all controls
            InitializeComponent();
        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.GroupBox1 = new System.Windows.Forms.GroupBox();
            this.lstEmailing = new System.Windows.Forms.ListView();
            this.CHMailSender0 = new System.Windows.Forms.ColumnHeader();
            this.CHMailSender1 = new System.Windows.Forms.ColumnHeader();
            this.CHMailSender2 = new System.Windows.Forms.ColumnHeader();
            this.CHMailSender3 = new System.Windows.Forms.ColumnHeader();
            this.CHMailSender4 = new System.Windows.Forms.ColumnHeader();
            this.sbStatus = new System.Windows.Forms.StatusBar();
            this.sbGlobalStatus = new System.Windows.Forms.StatusBarPanel();
            this.GroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sbGlobalStatus)).BeginInit();
            this.SuspendLayout();
            // 
            // GroupBox1
            // 
            this.GroupBox1.Controls.Add(this.lstEmailing);
            this.GroupBox1.Location = new System.Drawing.Point(8, 8);
            this.GroupBox1.Name = "GroupBox1";
            this.GroupBox1.Size = new System.Drawing.Size(864, 424);
            this.GroupBox1.TabIndex = 1;
            this.GroupBox1.TabStop = false;
            this.GroupBox1.Text = "Emailing";
            // 
            // lstEmailing
            // 
            this.lstEmailing.AllowColumnReorder = true;
            this.lstEmailing.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                this.CHMailSender0,
                this.CHMailSender1,
                this.CHMailSender2,
                this.CHMailSender3,
                this.CHMailSender4});
            this.lstEmailing.FullRowSelect = true;
            this.lstEmailing.GridLines = true;
            this.lstEmailing.HideSelection = false;
            this.lstEmailing.Location = new System.Drawing.Point(8, 16);
            this.lstEmailing.MultiSelect = false;
            this.lstEmailing.Name = "lstEmailing";
            this.lstEmailing.Size = new System.Drawing.Size(848, 400);
            this.lstEmailing.TabIndex = 1;
            this.lstEmailing.View = System.Windows.Forms.View.Details;
            // 
            // sbStatus
            // 
            this.sbStatus.Location = new System.Drawing.Point(0, 455);
            this.sbStatus.Name = "sbStatus";
            this.sbStatus.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
                this.sbGlobalStatus});
            this.sbStatus.ShowPanels = true;
            this.sbStatus.Size = new System.Drawing.Size(880, 22);
            this.sbStatus.TabIndex = 2;
            // 
            // sbGlobalStatus
            // 
            this.sbGlobalStatus.Text = "Ready.";
            this.sbGlobalStatus.Width = 50;
            // 
            // frmMailSender
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(880, 477);
            this.ControlBox = false;
            this.Controls.Add(this.sbStatus);
            this.Controls.Add(this.GroupBox1);
            this.Name = "frmMailSender";
            this.Text = "MailSender";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.GroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sbGlobalStatus)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion Designer

        #region Handlers

        private void frmMailSender_Load(object sender, EventArgs e)
        {
            ListView myLST = lstEmailing;

            //lstEmailing Columns Headers
            myLST.Columns[0].Text = "User name";
            myLST.Columns[0].Width = 100;

            myLST.Columns[1].Text = "Address";
            myLST.Columns[1].Width = 100;

            myLST.Columns[2].Text = "Email";
            myLST.Columns[2].Width = 200;

            myLST.Columns[3].Text = "Status";
            myLST.Columns[3].Width = 100;

            myLST = null;
        }

        #region ListView Mailing

        /// <summary>
        /// Shows the pool of email
        /// </summary>
        private void ShowPoolOfEmails()
        {
            sbGlobalStatus.Text = "Refresh pool of emails...";

            //List initiliazation
            lstEmailing.Items.Clear();
            // The list and the key table are cleared together so no key points at an item that is
            // no longer shown.
            m_ItemByKey.Clear();

            // With a count of zero the loop adds nothing, and the status still returns to Ready.
            if (this.m_MailPool.ItemCount < 0)
            {
                sbGlobalStatus.Text = "Ready.";
                return;
            }

            int i = 0;
            string[] Values;
            string ItemKey;

            ////Loops on array that contains users and email
            for (i = 0; i < this.m_MailPool.ItemCount; i++)
            {
                // The array has one slot per column header (five). The status slot stays unset
                // until the send events fill it.
                Values = new string[5];
                ItemKey = "";

                //The user
                User oUser = this.m_MailPool.get_Users(i);
                Values[IDX_COLUMN_USERNAME] = oUser.Name;
                Values[IDX_COLUMN_USEREMAIL] = oUser.Email;
                ItemKey = oUser.Id + "-";
                oUser = null;

                //The email
                IMailTemplate oEmail = this.m_MailPool.get_Emails(i);
                Values[IDX_COLUMN_EMAILNAME] = oEmail.Name;
                ItemKey += oEmail.Id.ToString();
                oEmail = null;

                // Hashtable.Add throws ArgumentException if the pool holds the same user and email
                // pair twice. The stored value is the ListViewItem returned by Items.Add.
                this.m_ItemByKey.Add(ItemKey, this.lstEmailing.Items.Add(new ListViewItem(Values)));
            }

            sbGlobalStatus.Text = "Ready.";
        }

        #endregion ListView Mailing

        #region Emailing Events Manager

        /// <summary>
        /// Handles the <see cref="csEmailPool.OnStopped"/> event.
        /// </summary>
        private void m_MailPool_OnStopped()
        {
            this.sbGlobalStatus.Text = "Ready.";
        }

        /// <summary>
        /// Handles the <see cref="csEmailPool.OnSendSuccessfully"/> event.
        /// </summary>
        private void m_MailPool_OnSendSuccessfully()
        {
            // A success can be reported before any OnSend has picked an item, so a null current
            // item is skipped.
            if (!Information.IsNothing(this.m_MyCurrentItem))
            {
                this.m_MyCurrentItem.SubItems[IDX_COLUMN_STATUS].Text = "Success.";
                this.m_MyCurrentItem.SubItems[IDX_COLUMN_STATUS].ForeColor = System.Drawing.Color.Blue;
            }
        }

        /// <summary>
        /// Handles the <see cref="csEmailPool.OnSendFailed"/> event.
        /// </summary>
        /// <param name="ErrorMessage">The <see cref="String"/> to process.</param>
        private void m_MailPool_OnSendFailed(string ErrorMessage)
        {
            // Same guard as for success: there is nothing to mark before the first OnSend.
            if (!Information.IsNothing(this.m_MyCurrentItem))
            {
                this.m_MyCurrentItem.SubItems[IDX_COLUMN_STATUS].Text = "Failed.";
                this.m_MyCurrentItem.SubItems[IDX_COLUMN_STATUS].ForeColor = System.Drawing.Color.Red;
            }
        }

        /// <summary>
        /// Handles the <see cref="csEmailPool.OnSend"/> event.
        /// </summary>
        /// <param name="Email">The <see cref="IMailTemplate"/> to process.</param>
        /// <param name="User">The <see cref="AskiaUsers.User"/> to process.</param>
        private void m_MailPool_OnSend1(IMailTemplate Email, User User)
        {
            this.sbGlobalStatus.Text = "Sending...";
            // The key has to be built exactly as in ShowPoolOfEmails ("UserId-EmailId", e.g. user
            // 12 and email 5 give "12-5"), or the lookup finds no item.
            this.m_MyCurrentItem = (ListViewItem)this.m_ItemByKey[User.Id + "-" + Email.Id];
            this.m_MyCurrentItem.SubItems[IDX_COLUMN_STATUS].Text = "Sending...";
        }

        /// <summary>
        /// Handles the <see cref="csEmailPool.OnRefresh"/> event.
        /// </summary>
        private void m_MailPool_OnRefresh()
        {
            // The list is rebuilt from the pool on every refresh, so any statuses already shown
            // are reset to blank.
            this.ShowPoolOfEmails();
            this.Refresh(); //refresh the list
        }

        private void frmMailSender_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            System.Diagnostics.StackFrame st;
            // The frame depth of 7 is tied to the exact Windows Forms call chain that raises
            // Closing, so any extra wrapper or handler level shifts it and changes which name is
            // matched.
            st = new System.Diagnostics.StackTrace(true).GetFrame(7);
            string callingFuncName = st.GetMethod().Name.ToString(); //get calling name

            // Only a close reached through CallWindowProc is cancelled and turned into a hide.
            // SendMessage, DispatchMessageW and any unmatched name let the form close.
            switch (callingFuncName)
            {
                case "SendMessage":
                    break;
                case "CallWindowProc":
                    e.Cancel = true;
                    // Hiding keeps the pool, the list and the key table alive for later
                    // AddEmailItems calls.
                    this.Hide(); //Cancel form destruction and hide form
                    break;
                case "DispatchMessageW":
                    break;
            }
        }

        #endregion Emailing Events Manager

        #endregion Handlers

        #region Properties

        /// <summary>
        /// Gets or sets the mailing pool and attaches its events to this form.
        /// </summary>
        private csEmailPool m_MailPool
        {
            get { return this.m_MailPoolInstance; }
            set
            {
                // The old pool is detached first so that it can no longer update this form.
                // Setting null only detaches.
                if (this.m_MailPoolInstance != null)
                {
                    this.m_MailPoolInstance.OnStopped -= m_MailPool_OnStopped;
                    this.m_MailPoolInstance.OnSendSuccessfully -= m_MailPool_OnSendSuccessfully;
                    this.m_MailPoolInstance.OnSendFailed -= m_MailPool_OnSendFailed;
                    this.m_MailPoolInstance.OnSend -= m_MailPool_OnSend1;
                    this.m_MailPoolInstance.OnRefresh -= m_MailPool_OnRefresh;
                }

                this.m_MailPoolInstance = value;

                // All five handlers are attached together, so refresh, send, result and stop
                // events always reach the same form.
                if (this.m_MailPoolInstance != null)
                {
                    this.m_MailPoolInstance.OnStopped += m_MailPool_OnStopped;
                    this.m_MailPoolInstance.OnSendSuccessfully += m_MailPool_OnSendSuccessfully;
                    this.m_MailPoolInstance.OnSendFailed += m_MailPool_OnSendFailed;
                    this.m_MailPoolInstance.OnSend += m_MailPool_OnSend1;
                    this.m_MailPoolInstance.OnRefresh += m_MailPool_OnRefresh;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value for the emailing.
        /// </summary>
        /// <value>The emailing pool object reference</value>
        public csEmailPool MailingPool
        {
            get { return this.m_MailPool; }
            set { this.m_MailPool = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds the email items described by the given string to the pool and starts emailing.
        /// </summary>
        public void AddEmailItems(string StringFromSocket)
        {
            string[] aItems
               , Items;
            int Id;

            // The expected input is "Id#item;item;...", e.g. "7#a;b" gives Id 7 and items {"a",
            // "b"}. Text after a second '#' is ignored.
            aItems = StringFromSocket.Split('#');
            // Conversions.ToInteger throws InvalidCastException on non-numeric text. Input without
            // a '#' throws IndexOutOfRangeException at the next split.
            Id = Conversions.ToInteger(aItems[0]);

            //Cut line into an array of string
            Items = aItems[1].Split(';');

            //Adds the items to the pool
            this.m_MailPool.Add(Items, Id);

            //Refresh
            this.m_MailPool.Refresh();

            //Starts emailing
            this.m_MailPool.StartEmailing();
        }

        #endregion
    }
}
