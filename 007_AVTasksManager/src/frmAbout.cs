using System;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace AVTasksManager
{
    public partial class frmAbout : Form
    {
        public frmAbout()
        {
            Load += new EventHandler(frmAbout_Load);
            InitializeComponent();
        }

        private void frmAbout_Load(object sender, EventArgs e)
        {
            // Replaces the designer's fixed version text with the running assembly's version each
            // time the form loads.
            Label3.Text = "Version " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            LinkLabel1.Text = string.Format("© 1994-{0} Fabrikam Research. All rights reserved", DateTime.Now.Year);
        }


        private void cmdOk_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
