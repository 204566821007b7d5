/*
 * Runs survey structure generation from a form, with up to five generators working at once in
 * numbered slots 0 to 4. Clicking the button starts one survey, or, for the first combo entry, the
 * first five surveys. Each start takes the lowest free slot in m_arrGenerationInProgress, adds a
 * list row and hooks that slot's SurveyStructure events. Progress and done events come back with
 * the slot index, which selects the row to update. When a slot finishes in all-surveys mode,
 * m_nNextGeneration moves on and the next survey starts in the slot just freed.
 */
using SyvonixCommon;
using SyvonixDAL;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using SyvonixSurvey;

namespace AVTasksManager
{
	[DesignerGenerated()]
	public partial class frmSurveyManagement : Form
	{
		// Maximum structure generator that will be used by the form
		private const int MAX_GENERATORS = 4;
		
		// Index 0 for survey id
		// Index 1 for survey name
		// Index 2 for description
		// Index 3 for progress
		private const int INDEX_SURVEY_NAME = 1;
		private const int INDEX_DESCRIPTION = 2;
		private const int INDEX_PROGRESS = 3;
		/// <summary>
		/// INDEX_MAX is the last column index, not a count, so each row array is INDEX_MAX + 1 = 4
		/// strings long, matching the four column headers.
		/// </summary>
		private const int INDEX_MAX = 3;

		// Array that determine if generation is in progress for a specific generator index
		// and survey GUID
		private string[] m_arrGenerationInProgress = new string[MAX_GENERATORS + 1];

		// Array of ListViewItem, whose index is determined by the generator index.
		private ListViewItem[] m_arrListItemByGeneratorIndex = new ListViewItem[MAX_GENERATORS + 1];
		
		/// <summary>
		/// Load and Resize are hooked before InitializeComponent builds the controls; Load only
		/// fires when the form is shown, so the combo exists by the time frmSurveyManagement_Load
		/// fills it.
		/// </summary>
		public frmSurveyManagement()
		{
			Load += new System.EventHandler(frmSurveyManagement_Load);
			Resize += new System.EventHandler(frmSurveyManagement_Resize);
			InitializeComponent();
		}
		private SurveyStructure withEventsField_m_StructureGenerator0 = null;
		/// <summary>
		/// Slot 0 of five identical slot properties. Assigning a generator first unhooks the
		/// previous generator's OnDone and OnPercentageChange, then hooks the new one, so a
		/// finished generator that is replaced no longer reaches this form. Assigning null only
		/// unhooks. The Synchronized setter locks on the form instance while swapping.
		/// </summary>
		private SurveyStructure m_StructureGenerator0 {
			get { return withEventsField_m_StructureGenerator0; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				if (withEventsField_m_StructureGenerator0 != null) {
					withEventsField_m_StructureGenerator0.OnDone -= m_StructureGenerator0_OnDone;
					withEventsField_m_StructureGenerator0.OnPercentageChange -= m_StructureGenerator0_OnPercentageChange;
				}
				withEventsField_m_StructureGenerator0 = value;
				if (withEventsField_m_StructureGenerator0 != null) {
					withEventsField_m_StructureGenerator0.OnDone += m_StructureGenerator0_OnDone;
					withEventsField_m_StructureGenerator0.OnPercentageChange += m_StructureGenerator0_OnPercentageChange;
				}
			}
		}
		private SurveyStructure withEventsField_m_StructureGenerator1 = null;
		private SurveyStructure m_StructureGenerator1 {
			get { return withEventsField_m_StructureGenerator1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				if (withEventsField_m_StructureGenerator1 != null) {
					withEventsField_m_StructureGenerator1.OnPercentageChange -= m_StructureGenerator1_OnPercentageChange;
					withEventsField_m_StructureGenerator1.OnDone -= m_StructureGenerator1_OnDone;
				}
				withEventsField_m_StructureGenerator1 = value;
				if (withEventsField_m_StructureGenerator1 != null) {
					withEventsField_m_StructureGenerator1.OnPercentageChange += m_StructureGenerator1_OnPercentageChange;
					withEventsField_m_StructureGenerator1.OnDone += m_StructureGenerator1_OnDone;
				}
			}
		}
		private SurveyStructure withEventsField_m_StructureGenerator2 = null;
		private SurveyStructure m_StructureGenerator2 {
			get { return withEventsField_m_StructureGenerator2; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				if (withEventsField_m_StructureGenerator2 != null) {
					withEventsField_m_StructureGenerator2.OnPercentageChange -= m_StructureGenerator2_OnPercentageChange;
					withEventsField_m_StructureGenerator2.OnDone -= m_StructureGenerator2_OnDone;
				}
				withEventsField_m_StructureGenerator2 = value;
				if (withEventsField_m_StructureGenerator2 != null) {
					withEventsField_m_StructureGenerator2.OnPercentageChange += m_StructureGenerator2_OnPercentageChange;
					withEventsField_m_StructureGenerator2.OnDone += m_StructureGenerator2_OnDone;
				}
			}
		}
		private SurveyStructure withEventsField_m_StructureGenerator3 = null;
		private SurveyStructure m_StructureGenerator3 {
			get { return withEventsField_m_StructureGenerator3; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				if (withEventsField_m_StructureGenerator3 != null) {
					withEventsField_m_StructureGenerator3.OnPercentageChange -= m_StructureGenerator3_OnPercentageChange;
					withEventsField_m_StructureGenerator3.OnDone -= m_StructureGenerator3_OnDone;
				}
				withEventsField_m_StructureGenerator3 = value;
				if (withEventsField_m_StructureGenerator3 != null) {
					withEventsField_m_StructureGenerator3.OnPercentageChange += m_StructureGenerator3_OnPercentageChange;
					withEventsField_m_StructureGenerator3.OnDone += m_StructureGenerator3_OnDone;
				}
			}
		}
		private SurveyStructure withEventsField_m_StructureGenerator4 = null;
		private SurveyStructure m_StructureGenerator4 {
			get { return withEventsField_m_StructureGenerator4; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				if (withEventsField_m_StructureGenerator4 != null) {
					withEventsField_m_StructureGenerator4.OnPercentageChange -= m_StructureGenerator4_OnPercentageChange;
					withEventsField_m_StructureGenerator4.OnDone -= m_StructureGenerator4_OnDone;
				}
				withEventsField_m_StructureGenerator4 = value;
				if (withEventsField_m_StructureGenerator4 != null) {
					withEventsField_m_StructureGenerator4.OnPercentageChange += m_StructureGenerator4_OnPercentageChange;
					withEventsField_m_StructureGenerator4.OnDone += m_StructureGenerator4_OnDone;
				}
			}
		}
		//The Dispose override is called by the .NET framework to perform cleanup tasks.
		[DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			try {
				if (disposing && components != null) {
					components.Dispose();
				}
			} finally {
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Only CH0 to CH3 are added to the list view, giving the id, name, action and progress
		/// columns that the INDEX constants and the SubItems indexes refer to. The button is
		/// assigned through its property, whose setter hooks the Click handler.
		/// </summary>
		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.GroupBox1 = new System.Windows.Forms.GroupBox();
			this.lstSurveyManagement = new System.Windows.Forms.ListView();
			this.CH0 = new System.Windows.Forms.ColumnHeader();
			this.CH1 = new System.Windows.Forms.ColumnHeader();
			this.CH2 = new System.Windows.Forms.ColumnHeader();
			this.CH3 = new System.Windows.Forms.ColumnHeader();
			this.CHMailSender0 = new System.Windows.Forms.ColumnHeader();
			this.CHMailSender1 = new System.Windows.Forms.ColumnHeader();
			this.CHMailSender2 = new System.Windows.Forms.ColumnHeader();
			this.CHMailSender3 = new System.Windows.Forms.ColumnHeader();
			this.CHMailSender4 = new System.Windows.Forms.ColumnHeader();
			this.cmdGenerateStructure = new System.Windows.Forms.Button();
			this.cmbSurveys = new System.Windows.Forms.ComboBox();
			this.Label1 = new System.Windows.Forms.Label();
			this.GroupBox1.SuspendLayout();
			this.SuspendLayout();
			//
			//GroupBox1
			//
			this.GroupBox1.Controls.Add(this.lstSurveyManagement);
			this.GroupBox1.Location = new System.Drawing.Point(12, 12);
			this.GroupBox1.Name = "GroupBox1";
			this.GroupBox1.Size = new System.Drawing.Size(760, 290);
			this.GroupBox1.TabIndex = 2;
			this.GroupBox1.TabStop = false;
			this.GroupBox1.Text = "Survey management";
			//
			//lstSurveyManagement
			//
			this.lstSurveyManagement.AllowColumnReorder = true;
			this.lstSurveyManagement.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.CH0,
				this.CH1,
				this.CH2,
				this.CH3
			});
			this.lstSurveyManagement.FullRowSelect = true;
			this.lstSurveyManagement.GridLines = true;
			this.lstSurveyManagement.HideSelection = false;
			this.lstSurveyManagement.Location = new System.Drawing.Point(10, 18);
			this.lstSurveyManagement.MultiSelect = false;
			this.lstSurveyManagement.Name = "lstSurveyManagement";
			this.lstSurveyManagement.Size = new System.Drawing.Size(733, 260);
			this.lstSurveyManagement.TabIndex = 1;
			this.lstSurveyManagement.UseCompatibleStateImageBehavior = false;
			this.lstSurveyManagement.View = System.Windows.Forms.View.Details;
			//
			//CH0
			//
			this.CH0.Text = "Survey id";
			this.CH0.Width = 58;
			//
			//CH1
			//
			this.CH1.Text = "Survey name";
			this.CH1.Width = 172;
			//
			//CH2
			//
			this.CH2.Text = "Action";
			this.CH2.Width = 338;
			//
			//CH3
			//
			this.CH3.Text = "Progression";
			this.CH3.Width = 91;
			//
			//cmdGenerateStructure
			//
			this.cmdGenerateStructure.Location = new System.Drawing.Point(433, 305);
			this.cmdGenerateStructure.Name = "cmdGenerateStructure";
			this.cmdGenerateStructure.Size = new System.Drawing.Size(203, 23);
			this.cmdGenerateStructure.TabIndex = 3;
			this.cmdGenerateStructure.Text = "Generates the survey structure";
			this.cmdGenerateStructure.UseVisualStyleBackColor = true;
			//
			//cmbSurveys
			//
			this.cmbSurveys.FormattingEnabled = true;
			this.cmbSurveys.Location = new System.Drawing.Point(58, 307);
			this.cmbSurveys.Name = "cmbSurveys";
			this.cmbSurveys.Size = new System.Drawing.Size(369, 21);
			this.cmbSurveys.TabIndex = 4;
			//
			//Label1
			//
			this.Label1.AutoSize = true;
			this.Label1.Location = new System.Drawing.Point(12, 310);
			this.Label1.Name = "Label1";
			this.Label1.Size = new System.Drawing.Size(40, 13);
			this.Label1.TabIndex = 5;
			this.Label1.Text = "Survey";
			//
			//frmSurveyManagement
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(784, 389);
			this.ControlBox = false;
			this.Controls.Add(this.Label1);
			this.Controls.Add(this.cmbSurveys);
			this.Controls.Add(this.cmdGenerateStructure);
			this.Controls.Add(this.GroupBox1);
			this.Name = "frmSurveyManagement";
			this.Text = "Survey management";
			this.GroupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		internal virtual GroupBox GroupBox1 {
			get { return _GroupBox1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _GroupBox1 = value; }
		}
		internal virtual ListView lstSurveyManagement {
			get { return _lstSurveyManagement; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _lstSurveyManagement = value; }
		}
		internal virtual ColumnHeader CHMailSender0 {
			get { return _CHMailSender0; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _CHMailSender0 = value; }
		}
		internal virtual ColumnHeader CHMailSender1 {
			get { return _CHMailSender1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _CHMailSender1 = value; }
		}
		internal virtual ColumnHeader CHMailSender2 {
			get { return _CHMailSender2; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _CHMailSender2 = value; }
		}
		internal virtual ColumnHeader CHMailSender3 {
			get { return _CHMailSender3; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _CHMailSender3 = value; }
		}
		internal virtual ColumnHeader CHMailSender4 {
			get { return _CHMailSender4; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _CHMailSender4 = value; }
		}
		internal virtual ColumnHeader CH0 {
			get { return _CH0; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _CH0 = value; }
		}
		internal virtual ColumnHeader CH1 {
			get { return _CH1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _CH1 = value; }
		}
		internal virtual ColumnHeader CH2 {
			get { return _CH2; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _CH2 = value; }
		}
		internal virtual ColumnHeader CH3 {
			get { return _CH3; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _CH3 = value; }
		}
		internal virtual Button cmdGenerateStructure {
			get { return _cmdGenerateStructure; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				// The same method is used to unhook from the old button and hook the new one, so
				// reassigning the button leaves exactly one Click handler on whichever button is
				// current.
				EventHandler eventHandler = cmdGenerateStructure_Click;
				if (_cmdGenerateStructure != null) {
					_cmdGenerateStructure.Click -= eventHandler;
				}
				_cmdGenerateStructure = value;
				if (_cmdGenerateStructure != null) {
					_cmdGenerateStructure.Click += eventHandler;
				}
			}
		}
        internal virtual ComboBox cmbSurveys
        {
            get
            {
                return _cmbSurveys;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _cmbSurveys = value;
            }
        }
        internal virtual Label Label1
        {
            get
            {
                return _Label1;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Label1 = value;
            }
        }
        // Collection of the surveys to process
        ISurveyCollection m_MySurveys = SurveyFactory.GetCollection();

        // Indicates if a generation is in progress for all the surveys.
        private bool m_isGenerateAllSurveys = false;
        /// <summary>
        /// Position in m_MySurveys of the most recently started survey while m_isGenerateAllSurveys
        /// is set. It is reset to 0 once it reaches m_MySurveys.Count.
        /// </summary>
        private int m_nNextGeneration = 0;

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        [AccessedThroughProperty("GroupBox1")]
        private GroupBox _GroupBox1;
        [AccessedThroughProperty("lstSurveyManagement")]
        private ListView _lstSurveyManagement;
        [AccessedThroughProperty("CHMailSender0")]
        private ColumnHeader _CHMailSender0;
        [AccessedThroughProperty("CHMailSender1")]
        private ColumnHeader _CHMailSender1;
        [AccessedThroughProperty("CHMailSender2")]
        private ColumnHeader _CHMailSender2;
        [AccessedThroughProperty("CHMailSender3")]
        private ColumnHeader _CHMailSender3;
        [AccessedThroughProperty("CHMailSender4")]
        private ColumnHeader _CHMailSender4;
        [AccessedThroughProperty("CH0")]
        private ColumnHeader _CH0;

		[AccessedThroughProperty("CH1")]
		private ColumnHeader _CH1;
		[AccessedThroughProperty("CH2")]
		private ColumnHeader _CH2;
		[AccessedThroughProperty("CH3")]
		private ColumnHeader _CH3;
		[AccessedThroughProperty("cmdGenerateStructure")]
		private Button _cmdGenerateStructure;
		[AccessedThroughProperty("cmbSurveys")]
		private ComboBox _cmbSurveys;
        [AccessedThroughProperty("Label1")]
        private Label _Label1;

        /// <summary>
        /// Each handler passes its fixed slot number and that slot's generator, so GenerationDone
        /// can find the matching row in m_arrListItemByGeneratorIndex and free the matching slot.
        /// </summary>
        void m_StructureGenerator0_OnDone()
        {
            GenerationDone(0, m_StructureGenerator0);
        }
        void m_StructureGenerator1_OnDone()
        {
            GenerationDone(1, m_StructureGenerator1);
        }
        void m_StructureGenerator2_OnDone()
        {
            GenerationDone(2, m_StructureGenerator2);
        }
        void m_StructureGenerator3_OnDone()
        {
            GenerationDone(3, m_StructureGenerator3);
        }
        void m_StructureGenerator4_OnDone()
        {
            GenerationDone(4, m_StructureGenerator4);
        }

        /// <summary>
        /// The percentage handlers forward the slot number the same way, without the generator.
        /// </summary>
        void m_StructureGenerator0_OnPercentageChange(int Percentage)
        {
            GenerationPercentageChange(0, Percentage);
        }
        void m_StructureGenerator1_OnPercentageChange(int Percentage)
        {
            GenerationPercentageChange(1, Percentage);
        }
        void m_StructureGenerator2_OnPercentageChange(int Percentage)
        {
            GenerationPercentageChange(2, Percentage);
        }
        void m_StructureGenerator3_OnPercentageChange(int Percentage)
        {
            GenerationPercentageChange(3, Percentage);
        }
        void m_StructureGenerator4_OnPercentageChange(int Percentage)
        {
            GenerationPercentageChange(4, Percentage);
        }

        /// <summary>
        /// Updates the progression of the process done by
        /// the structure generator.
        /// </summary>
        /// <param name="Index">The generator index.</param>
        /// <param name="Percentage">The current percentage.</param>
        /// <remarks></remarks>
        private void GenerationPercentageChange(int Index, int Percentage)
        {
            // Update the percentage only of the generation process
            m_arrListItemByGeneratorIndex[Index].SubItems[2].Text = "Generating the survey structure";
            // The first progress event replaces "Waiting for the generation" with the generating
            // text. A reported 40 becomes "40% complete" in the progress column, and Refresh
            // repaints the list right away.
            m_arrListItemByGeneratorIndex[Index].SubItems[3].Text = Conversions.ToString(Percentage) + "% complete";
            lstSurveyManagement.Refresh();
        }

        /// <summary>
        /// Termines the generation process for the survey representing.
        /// </summary>
        /// <param name="Index">The generator index.</param>
        /// <param name="Generator">The survey structure generator.</param>
        /// <remarks></remarks>
        private void GenerationDone(int Index, SurveyStructure Generator)
        {
            // If ther is an exception during the generation.
            if (Generator.PercentageDone == 0 | !Information.IsNothing(Generator.LastException))
                m_arrListItemByGeneratorIndex[Index].SubItems[2].Text = "The generation was failed.";
            else
                m_arrListItemByGeneratorIndex[Index].SubItems[2].Text = "The generation was sucessfully done.";

            // Update progress
            m_arrListItemByGeneratorIndex[Index].SubItems[3].Text = "Completed";
            // The outcome text above is set to failure when PercentageDone is 0 or LastException
            // is set. The single | evaluates both operands, so a generator that ends at 0% counts
            // as failed even without an exception. Refresh repaints the final texts before the row
            // is removed below.
            lstSurveyManagement.Refresh();

            // Remove entry in the array where the survey GUID is stored.
            m_arrGenerationInProgress[Index] = string.Empty;
            // The slot was freed on the previous line, before any chained start, so
            // GenerateSurveyStructure can reuse it. If it were cleared later, the next survey
            // would need another free slot or would not start at all.
            lstSurveyManagement.Items.Remove(m_arrListItemByGeneratorIndex[Index]);

            // Worked example with 7 surveys: the click starts surveys 0 to 4 and leaves
            // m_nNextGeneration at 4. The first three completions raise it to 5 and 6, starting
            // those surveys, and then to 7, which ends the mode. The last two completions then
            // start nothing.
            if (m_isGenerateAllSurveys)
            {
                // Start the next generation.
                m_nNextGeneration = m_nNextGeneration + 1;
                // Reaching Count ends all-surveys mode. Later completions in other slots then skip
                // this block.
                if (m_nNextGeneration >= m_MySurveys.Count)
                {
                    // Restore the values of some variables if we have processed all the surveys.
                    m_nNextGeneration = 0;
                    m_isGenerateAllSurveys = false;
                }
                else
                {
                    // The next survey usually lands in the slot just freed, because FindIndex
                    // returns the lowest empty entry.
                    GenerateSurveyStructure(m_MySurveys[m_nNextGeneration].Id);
                }
            }
        }

        private void frmSurveyManagement_Load(Object sender, System.EventArgs e)
        {
            // Populates the combo that allows to select a specific survey or all the surveys.
            cmbSurveys.Items.Add("{All surveys}");
            // Survey names are added after the "{All surveys}" entry, so combo index i + 1
            // corresponds to survey i. cmdGenerateStructure_Click relies on this offset.
            for (int i = 0; i <= m_MySurveys.Count - 1; i++)
                cmbSurveys.Items.Add(m_MySurveys[i].Name);

        }

        /// <summary>
        /// generates the survey(s) structure by calling the object SurveyStructure
        /// like a background process
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        private void cmdGenerateStructure_Click(Object sender, EventArgs e)
        {
            // All surveys have to be processed...
            if (cmbSurveys.SelectedIndex == 0)
            {
                // All-surveys mode is switched on before any start, so a completion that arrives
                // during the loop already chains through GenerationDone.
                m_isGenerateAllSurveys = true;
                m_nNextGeneration = 0;
                // The loop starts at most five surveys, one per slot. When there are fewer than
                // five surveys it ends with m_nNextGeneration equal to Count, so the first
                // completion resets the mode.
                for (m_nNextGeneration = 0; m_nNextGeneration <= m_MySurveys.Count - 1; m_nNextGeneration++)
                {
                    // Start the generation...
                    GenerateSurveyStructure(m_MySurveys[m_nNextGeneration].Id);

                    // Slot 4 is the last of the five, so the loop stops after starting the survey
                    // at position 4. The rest are started one by one from GenerationDone.
                    if (m_nNextGeneration == 4)
                        break;
                }
            }
            else if (cmbSurveys.SelectedIndex > 0)
            {
                // Index 0 is the all-surveys entry, so the survey is at SelectedIndex - 1. With
                // nothing selected, SelectedIndex is -1 and neither branch starts anything.
                GenerateSurveyStructure(m_MySurveys[cmbSurveys.SelectedIndex - 1].Id);
            }
        }

        /// <summary>
        /// Takes a free generator slot, adds the row of the survey and starts the slot's
        /// structure generator.
        /// </summary>
        /// <param name="SurveyId">The survey id.</param>
        /// <remarks>Nothing starts when the five slots are busy.</remarks>
        private void GenerateSurveyStructure(int SurveyId)
        {
            // Slots start out null and are reset to string.Empty when a generation is done, and
            // IsNullOrEmpty treats both as free. The lowest free index from 0 to 4 is taken.
            int Index = Array.FindIndex(m_arrGenerationInProgress, string.IsNullOrEmpty);
            if (Index < 0)
                return;
            // Storing the id marks the slot busy before the generator exists, so a start made
            // while this one is being set up gets a different slot.
            m_arrGenerationInProgress[Index] = SurveyId.ToString();

            // The row: id, name, action, progress
            string[] arrItem = new string[INDEX_MAX + 1];
            // Column 0 holds the id written as text. No INDEX constant names this column.
            arrItem[0] = SurveyId.ToString();
            // The name comes from a scan of the whole collection. If no survey has this id the
            // name stays unset, and if several do the last match wins.
            foreach (Survey s in m_MySurveys)
                if (s.Id == SurveyId)
                    arrItem[INDEX_SURVEY_NAME] = s.Name;
            arrItem[INDEX_DESCRIPTION] = "Waiting for the generation";
            arrItem[INDEX_PROGRESS] = "0% complete";
            // The row returned by Items.Add is kept per slot, so progress and done events update
            // it and GenerationDone can remove it.
            m_arrListItemByGeneratorIndex[Index] = lstSurveyManagement.Items.Add(new ListViewItem(arrItem));

            // The generator is put into its slot property, which hooks its events, before Generate
            // is called, so no progress or done event from this run goes unheard.
            SurveyStructure Generator = new SurveyStructure(SurveyId);
            switch (Index)
            {
                case 0: m_StructureGenerator0 = Generator; break;
                case 1: m_StructureGenerator1 = Generator; break;
                case 2: m_StructureGenerator2 = Generator; break;
                case 3: m_StructureGenerator3 = Generator; break;
                case 4: m_StructureGenerator4 = Generator; break;
            }
            // Starts the run. Its OnPercentageChange and OnDone events come back through the
            // handlers of the slot chosen above.
            Generator.Generate();
        }

        private void frmSurveyManagement_Resize(System.Object sender, System.EventArgs e)
        {
        }

    }
}
