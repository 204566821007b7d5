using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace CrossTabXample;

[DesignerGenerated]
public partial class Form1 : Form
{
    private IContainer components;

    private Panel _Panel1;

    private Label _lblSurveyName;

    private TextBox _txtSurvey;

    private TextBox _txtResult;

    private GroupBox _grpXTab;

    private ComboBox _cmbColumn;

    private Label _lblColumn;

    private ComboBox _cmbRow;

    private Label _lblRow;

    private Button _btnCalculate;

    private Button _btnInitSurvey;

    private SYVONIXVISTACTRLLib.Analyse m_MyAVSCTRL;

    private System.Collections.ArrayList m_arrQuestionIds;

    [DebuggerNonUserCode]
    protected override void Dispose(bool disposing)
    {
        try
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
        }
        finally
        {
            base.Dispose(disposing);
        }
    }

    [DebuggerStepThrough]
    private void InitializeComponent()
    {
        Panel1 = new System.Windows.Forms.Panel();
        grpXTab = new System.Windows.Forms.GroupBox();
        cmbColumn = new System.Windows.Forms.ComboBox();
        lblColumn = new System.Windows.Forms.Label();
        cmbRow = new System.Windows.Forms.ComboBox();
        lblRow = new System.Windows.Forms.Label();
        btnCalculate = new System.Windows.Forms.Button();
        btnInitSurvey = new System.Windows.Forms.Button();
        lblSurveyName = new System.Windows.Forms.Label();
        txtSurvey = new System.Windows.Forms.TextBox();
        txtResult = new System.Windows.Forms.TextBox();
        Panel1.SuspendLayout();
        grpXTab.SuspendLayout();
        SuspendLayout();
        Panel1.Controls.Add(grpXTab);
        Panel1.Controls.Add(btnInitSurvey);
        Panel1.Controls.Add(lblSurveyName);
        Panel1.Controls.Add(txtSurvey);
        System.Windows.Forms.Panel panel = Panel1;
        var point = new System.Drawing.Point(12, 12);
        panel.Location = point;
        Panel1.Name = "Panel1";
        System.Windows.Forms.Panel panel2 = Panel1;
        var size = new System.Drawing.Size(478, 157);
        panel2.Size = size;
        Panel1.TabIndex = 2;
        grpXTab.Controls.Add(cmbColumn);
        grpXTab.Controls.Add(lblColumn);
        grpXTab.Controls.Add(cmbRow);
        grpXTab.Controls.Add(lblRow);
        grpXTab.Controls.Add(btnCalculate);
        grpXTab.Enabled = false;
        System.Windows.Forms.GroupBox groupBox = grpXTab;
        point = new System.Drawing.Point(13, 39);
        groupBox.Location = point;
        grpXTab.Name = "grpXTab";
        groupBox = grpXTab;
        size = new System.Drawing.Size(451, 107);
        groupBox.Size = size;
        grpXTab.TabIndex = 10;
        grpXTab.TabStop = false;
        grpXTab.Text = "Cross-tab definition";
        cmbColumn.FormattingEnabled = true;
        System.Windows.Forms.ComboBox comboBox = cmbColumn;
        point = new System.Drawing.Point(112, 52);
        comboBox.Location = point;
        cmbColumn.Name = "cmbColumn";
        comboBox = cmbColumn;
        size = new System.Drawing.Size(333, 21);
        comboBox.Size = size;
        cmbColumn.TabIndex = 13;
        lblColumn.AutoSize = true;
        System.Windows.Forms.Label label = lblColumn;
        point = new System.Drawing.Point(7, 55);
        label.Location = point;
        lblColumn.Name = "lblColumn";
        label = lblColumn;
        size = new System.Drawing.Size(99, 13);
        label.Size = size;
        lblColumn.TabIndex = 12;
        lblColumn.Text = "Question In Column";
        cmbRow.FormattingEnabled = true;
        comboBox = cmbRow;
        point = new System.Drawing.Point(112, 25);
        comboBox.Location = point;
        cmbRow.Name = "cmbRow";
        comboBox = cmbRow;
        size = new System.Drawing.Size(333, 21);
        comboBox.Size = size;
        cmbRow.TabIndex = 11;
        lblRow.AutoSize = true;
        label = lblRow;
        point = new System.Drawing.Point(6, 28);
        label.Location = point;
        lblRow.Name = "lblRow";
        label = lblRow;
        size = new System.Drawing.Size(86, 13);
        label.Size = size;
        lblRow.TabIndex = 10;
        lblRow.Text = "Question In Row";
        System.Windows.Forms.Button button = btnCalculate;
        point = new System.Drawing.Point(370, 79);
        button.Location = point;
        btnCalculate.Name = "btnCalculate";
        button = btnCalculate;
        size = new System.Drawing.Size(75, 23);
        button.Size = size;
        btnCalculate.TabIndex = 9;
        btnCalculate.Text = "Calculate";
        btnCalculate.UseVisualStyleBackColor = true;
        button = btnInitSurvey;
        point = new System.Drawing.Point(265, 10);
        button.Location = point;
        btnInitSurvey.Name = "btnInitSurvey";
        button = btnInitSurvey;
        size = new System.Drawing.Size(75, 23);
        button.Size = size;
        btnInitSurvey.TabIndex = 9;
        btnInitSurvey.Text = "Load";
        btnInitSurvey.UseVisualStyleBackColor = true;
        lblSurveyName.AutoSize = true;
        label = lblSurveyName;
        point = new System.Drawing.Point(10, 16);
        label.Location = point;
        lblSurveyName.Name = "lblSurveyName";
        label = lblSurveyName;
        size = new System.Drawing.Size(84, 13);
        label.Size = size;
        lblSurveyName.TabIndex = 4;
        lblSurveyName.Text = "Name of survey:";
        System.Windows.Forms.TextBox textBox = txtSurvey;
        point = new System.Drawing.Point(116, 13);
        textBox.Location = point;
        txtSurvey.Name = "txtSurvey";
        textBox = txtSurvey;
        size = new System.Drawing.Size(143, 20);
        textBox.Size = size;
        txtSurvey.TabIndex = 3;
        txtSurvey.Text = "EXEN";
        System.Windows.Forms.TextBox textBox2 = txtResult;
        point = new System.Drawing.Point(12, 175);
        textBox2.Location = point;
        txtResult.Multiline = true;
        txtResult.Name = "txtResult";
        txtResult.ScrollBars = System.Windows.Forms.ScrollBars.Both;
        System.Windows.Forms.TextBox textBox3 = txtResult;
        size = new System.Drawing.Size(478, 247);
        textBox3.Size = size;
        txtResult.TabIndex = 3;
        System.Windows.Forms.Form form = this;
        var sizeF = new System.Drawing.SizeF(6f, 13f);
        form.AutoScaleDimensions = sizeF;
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        System.Windows.Forms.Form form2 = this;
        size = new System.Drawing.Size(499, 438);
        form2.ClientSize = size;
        Controls.Add(txtResult);
        Controls.Add(Panel1);
        Name = "Form1";
        Text = "CrossTabXample";
        Panel1.ResumeLayout(false);
        Panel1.PerformLayout();
        grpXTab.ResumeLayout(false);
        grpXTab.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    internal virtual Panel Panel1
    {
        [DebuggerNonUserCode]
        get
        {
            return _Panel1;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        [DebuggerNonUserCode]
        set
        {
            _Panel1 = value;
        }
    }

    internal virtual Label lblSurveyName
    {
        [DebuggerNonUserCode]
        get
        {
            return _lblSurveyName;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        [DebuggerNonUserCode]
        set
        {
            _lblSurveyName = value;
        }
    }

    internal virtual TextBox txtSurvey
    {
        [DebuggerNonUserCode]
        get
        {
            return _txtSurvey;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        [DebuggerNonUserCode]
        set
        {
            _txtSurvey = value;
        }
    }

    internal virtual TextBox txtResult
    {
        [DebuggerNonUserCode]
        get
        {
            return _txtResult;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        [DebuggerNonUserCode]
        set
        {
            _txtResult = value;
        }
    }

    internal virtual GroupBox grpXTab
    {
        [DebuggerNonUserCode]
        get
        {
            return _grpXTab;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        [DebuggerNonUserCode]
        set
        {
            _grpXTab = value;
        }
    }

    internal virtual ComboBox cmbColumn
    {
        [DebuggerNonUserCode]
        get
        {
            return _cmbColumn;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        [DebuggerNonUserCode]
        set
        {
            _cmbColumn = value;
        }
    }

    internal virtual Label lblColumn
    {
        [DebuggerNonUserCode]
        get
        {
            return _lblColumn;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        [DebuggerNonUserCode]
        set
        {
            _lblColumn = value;
        }
    }

    internal virtual ComboBox cmbRow
    {
        [DebuggerNonUserCode]
        get
        {
            return _cmbRow;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        [DebuggerNonUserCode]
        set
        {
            _cmbRow = value;
        }
    }

    internal virtual Label lblRow
    {
        [DebuggerNonUserCode]
        get
        {
            return _lblRow;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        [DebuggerNonUserCode]
        set
        {
            _lblRow = value;
        }
    }

    internal virtual Button btnCalculate
    {
        [DebuggerNonUserCode]
        get
        {
            return _btnCalculate;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        [DebuggerNonUserCode]
        set
        {
            EventHandler value2 = btnCalculate_Click;
            if (_btnCalculate != null)
            {
                _btnCalculate.Click -= value2;
            }
            _btnCalculate = value;
            if (_btnCalculate != null)
            {
                _btnCalculate.Click += value2;
            }
        }
    }

    internal virtual Button btnInitSurvey
    {
        [DebuggerNonUserCode]
        get
        {
            return _btnInitSurvey;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        [DebuggerNonUserCode]
        set
        {
            EventHandler value2 = btnInitSurvey_Click;
            if (_btnInitSurvey != null)
            {
                _btnInitSurvey.Click -= value2;
            }
            _btnInitSurvey = value;
            if (_btnInitSurvey != null)
            {
                _btnInitSurvey.Click += value2;
            }
        }
    }
}
