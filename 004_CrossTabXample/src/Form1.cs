/*
 * Loads a survey's question list through an analysis control object and fills two combo boxes with
 * the closed-type questions. When Calculate is clicked, it builds a cross-tab definition from the
 * chosen row and/or column question and runs it. The returned tables are saved as XML files and
 * also dumped as tab-separated text into the result box. Load must succeed first: it creates
 * m_MyAVSCTRL and m_arrQuestionIds and enables the group box that holds Calculate, and
 * btnCalculate_Click relies on both. m_arrQuestionIds runs parallel to the combo items, so item k
 * of either combo maps to entry k.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using SYVONIXVISTACTRLLib;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace CrossTabXample;

public partial class Form1 : Form
{
    /// <summary>
    /// Codes compared against the entries of the types array returned by GetQuestionList. IsClosed
    /// casts any integer to this enum, so codes not listed here (such as 8 or 10) simply fall
    /// through to false.
    /// </summary>
    private enum eQuestionType
    {
        Chapter = 0,
        Numeric = 1,
        NumericDiscrete = 2,
        NumericIntervals = 3,
        ClosedMultiple = 4,
        Open = 5,
        ClosedCalculated = 6,
        ClosedSingle = 7,
        Probability = 9,
        LoopNumeric = 11,
        LoopNumericDiscrete = 12,
        LoopNumericIntervals = 13,
        LoopClosedMultiple = 14,
        LoopOpen = 15,
        LoopClosedCalculated = 16,
        LoopClosedSingle = 17,
        ClosedVariable = 999999,
        NumericVariable = 999998
    }

    public Form1()
    {
        // The Load handler is attached before the designer code runs, and both fields start null
        // until btnInitSurvey_Click assigns them.
        base.Load += Form1_Load;
        m_MyAVSCTRL = null;
        m_arrQuestionIds = null;
        InitializeComponent();
    }

    private void Form1_Load(object sender, EventArgs e)
    {
    }

    private void btnInitSurvey_Click(object sender, EventArgs e)
    {
        checked
        {
            // Each click builds a fresh control object that replaces the previous one. The
            // connection settings are fixed, and only the survey file path comes from the text
            // box.
            m_MyAVSCTRL = new AnalyseClass();
            m_MyAVSCTRL.IPAddress = "127.0.0.1";
            m_MyAVSCTRL.ServerPort = 956;
            m_MyAVSCTRL.FilePath = txtSurvey.Text;
            m_MyAVSCTRL.UserId = 1;
            // Init returns a short status where any non-zero value is reported as a failure. In
            // that case the combos are left with whatever they held before.
            short num = m_MyAVSCTRL.Init();
            if (num != 0)
            {
                MessageBox.Show("Cannot initialize AskiaVistaCtrl: " + Convert.ToString(num));
                return;
            }

            object count = null;
            object names = null;
            object ids = null;
            object types = null;
            // The outputs arrive as plain objects, so the count is converted to an integer and the
            // three lists are cast to object arrays indexed 0 to count-1.
            m_MyAVSCTRL.GetQuestionList(out count, out names, out ids, out types);
            int num2 = Conversions.ToInteger(count);
            object[] array2 = (object[])names;
            object[] array = (object[])ids;
            object[] array4 = (object[])types;
            if (num2 <= 0)
            {
                MessageBox.Show("No questions found.");
                return;
            }

            // Both lists are cleared before refilling, so loading again does not duplicate
            // entries.
            cmbRow.Items.Clear();
            cmbColumn.Items.Clear();
            cmbRow.BeginUpdate();
            cmbColumn.BeginUpdate();
            m_arrQuestionIds = new ArrayList();
            cmbRow.Items.Add("----- SELECT A QUESTION  -----");
            cmbColumn.Items.Add("----- SELECT A QUESTION  -----");
            // The -1 entry pairs with the placeholder item at index 0, and GetQuestionFromCombo
            // treats -1 as "no question chosen".
            m_arrQuestionIds.Add(-1);
            int num3 = num2 - 1;
            for (int i = 0; i <= num3; i++)
                if (IsClosed(Conversions.ToInteger(array4[i])))
                {
                    // Stores the loop index i, which GetQuestionFromCombo later passes as
                    // nQuestion. For example, types [Chapter, ClosedSingle, Open, ClosedMultiple]
                    // give m_arrQuestionIds [-1, 1, 3] and two names after the placeholder in each
                    // combo.
                    m_arrQuestionIds.Add(i);
                    cmbRow.Items.Add(array2[i].ToString());
                    cmbColumn.Items.Add(array2[i].ToString());
                }

            cmbRow.EndUpdate();
            cmbColumn.EndUpdate();
            // Both combos start on the placeholder, so Calculate shows the "please select" message
            // until a question is picked.
            cmbRow.SelectedIndex = 0;
            cmbColumn.SelectedIndex = 0;
            grpXTab.Enabled = true;
        }
    }

    private void btnCalculate_Click(object sender, EventArgs e)
    {
        // A null result means neither combo has a real question, and the message has already been
        // shown.
        CrossTabDef crossTabDefinition = GetCrossTabDefinition();
        if (Information.IsNothing(crossTabDefinition))
            return;
        object tables = null;
        short num = m_MyAVSCTRL.DoTables(crossTabDefinition, out tables);
        if (num != 0)
        {
            MessageBox.Show("Could not do Crosstab: " + Convert.ToString(num));
            return;
        }

        // The box is cleared here because both writers append to it: the XML paths come first,
        // then the text tables.
        txtResult.Text = string.Empty;
        GenerateXmlOfCrossTabResult((object[])tables);
        WriteCrossTabResult((object[])tables);
    }

    private CrossTabDef GetCrossTabDefinition()
    {
        ProfileQuestion profileQuestion = GetQuestionFromCombo(cmbRow);
        ProfileQuestion profileQuestion2 = GetQuestionFromCombo(cmbColumn);
        checked
        {
            // The non-short-circuit & and | give the same result as && and || here, because both
            // operands are already computed booleans.
            if (Information.IsNothing(profileQuestion) & Information.IsNothing(profileQuestion2))
            {
                MessageBox.Show("Please select a question in row and/or column");
                return null;
            }

            // Code 100 is used when both a row and a column question are set. When only one side
            // is set it becomes 0, and that value goes into GetCalculationByCode.
            int calculationCode = 100;
            if (Information.IsNothing(profileQuestion) | Information.IsNothing(profileQuestion2))
                calculationCode = 0;
            Calculation calculationByCode = GetCalculationByCode(calculationCode);
            CrossTabDef crossTabDef = new CrossTabDefClass();
            if (!Information.IsNothing(profileQuestion))
                crossTabDef.Rows.Questions.Add(profileQuestion);
            if (!Information.IsNothing(profileQuestion2))
                crossTabDef.Columns.Questions.Add(profileQuestion2);
            crossTabDef.Calculations.Add(calculationByCode);
            // These are fixed default settings applied to every run, and no user input affects
            // them.
            crossTabDef.lswuDefault.lSubPopulationId = -1;
            crossTabDef.lswuDefault.lUniverseId = -2;
            crossTabDef.lswuDefault.lWeightingId = -1;
            crossTabDef.lswuDefault.nLevel = 0;
            crossTabDef.MergeOptions.isBreakAccordingToLayout = 0;
            return crossTabDef;
        }
    }

    private ProfileQuestion GetQuestionFromCombo(ComboBox Cmb)
    {
        checked
        {
            // The combo's selected index looks up the matching entry in m_arrQuestionIds. The
            // placeholder's -1 returns null, so that side of the table stays empty.
            if (Conversions.ToInteger(m_arrQuestionIds[Cmb.SelectedIndex]) == -1)
                return null;
            object[] array = null;
            object[] array2 = null;
            ProfileQuestion profileQuestion = new ProfileQuestionClass();
            profileQuestion.nQuestion = Conversions.ToInteger(m_arrQuestionIds[Cmb.SelectedIndex]);
            profileQuestion.strCaption = Cmb.SelectedItem.ToString();
            int num2 = default(int);
            object item = null;
            object responses = null;
            object responseIds = null;
            // Fetches the response captions and ids for this question. Each one becomes a
            // ProfileItem, and a count of zero yields a question with no items.
            m_MyAVSCTRL.GetResponseListWithoutCount(profileQuestion.nQuestion, out item, out responses, out responseIds);
            num2 = Conversions.ToInteger(item);
            array2 = (object[])responses;
            array = (object[])responseIds;
            int num3 = num2 - 1;
            for (int i = 0; i <= num3; i++)
            {
                ProfileItem profileItem = new ProfileItemClass();
                profileItem.lResponseId = Conversions.ToInteger(array[i]);
                profileItem.strCaption = array2[i].ToString();
                profileQuestion.Items.Add(profileItem);
            }

            return profileQuestion;
        }
    }

    private Calculation GetCalculationByCode(int CalculationCode)
    {
        Calculation calculation = new CalculationClass();
        // Only the sub-calculation at index 1 gets the code. The caption and the total and
        // cross-tab flags are the same for both codes.
        calculation.Subs[1].nCalcCode = CalculationCode;
        calculation.strCaption = "Count";
        calculation.isTotalImplicit = 1;
        calculation.isTotalRow = 1;
        calculation.isTotalColumn = 1;
        calculation.isCrossTab = 1;
        return calculation;
    }

    /// <summary>
    /// For each table, it walks the Rows by Cols grid cell by cell, skipping cells GetCell returns
    /// as null. Caption cells contribute strCaption and all others contribute dValue, each followed
    /// by a tab.
    /// </summary>
    private void WriteCrossTabResult(object[] Tables)
    {
        checked
        {
            StringBuilder stringBuilder = new StringBuilder();
            int num = 0;
            int num2 = Tables.Length - 1;
            for (num = 0; num <= num2; num++)
            {
                CrossTab crossTab = (CrossTab)Tables[num];
                string value = string.Empty;
                int num3 = 0;
                int num4 = crossTab.Rows - 1;
                for (num3 = 0; num3 <= num4; num3++)
                {
                    int i = 0;
                    int num6 = crossTab.Cols - 1;
                    for (i = 0; i <= num6; i++)
                    {
                        CrossTabCell Cell = null;
                        crossTab.GetCell(num3, i, out Cell);
                        if (Information.IsNothing(Cell))
                            continue;
                        value = ((Cell.IsCaption() == 0) ? (value + Conversions.ToString(Cell.dValue) + "\t") : (value + Cell.strCaption + "\t"));
                        // Adds nCol-1 extra tabs so that a cell spanning several columns keeps the
                        // cells after it aligned. For example, nCol 3 adds two tabs after the
                        // cell's own tab, while nCol 1 adds none.
                        int num7 = 1;
                        int num8 = Cell.nCol - 1;
                        for (num7 = 1; num7 <= num8; num7++)
                            value += "\t";
                    }

                    stringBuilder.AppendLine(value);
                    value = string.Empty;
                }

                // Each table ends with a dashed line, and the whole text is appended once after
                // all tables.
                stringBuilder.AppendLine("-------------------------------------");
            }

            txtResult.Text = txtResult.Text + stringBuilder.ToString();
        }
    }

    private void GenerateXmlOfCrossTabResult(object[] Tables)
    {
        // The {0} placeholder is replaced by the table's position, giving Result0.xml, Result1.xml
        // and so on in the application's startup folder.
        string text = System.Windows.Forms.Application.StartupPath + "\\Result{0}.xml";
        StringBuilder stringBuilder = new StringBuilder();
        MergeOptions mergeOptions = new MergeOptionsClass();
        mergeOptions.isBreakAccordingToLayout = 0;
        checked
        {
            int num = 0;
            int num2 = Tables.Length - 1;
            for (num = 0; num <= num2; num++)
            {
                CrossTab crossTab = (CrossTab)Tables[num];
                crossTab.CreateXML(string.Format(text, num), mergeOptions);
                // The generated path is listed in the result box, so the output location is
                // visible to the user.
                stringBuilder.AppendLine(string.Format(text, num));
            }

            txtResult.Text = txtResult.Text + stringBuilder.ToString();
        }
    }

    /// <summary>
    /// Treats closed, probability and calculated types, plus discrete and interval numerics (looped
    /// or not), as closed. Chapters, plain numerics, open questions and numeric variables are not
    /// closed. For example, 12 returns true and 11 returns false, and any code not listed also
    /// returns false.
    /// </summary>
    private bool IsClosed(int Type)
    {
        eQuestionType questionType = (eQuestionType)Type;
        if (questionType == eQuestionType.Chapter)
            return false;
        if (questionType == eQuestionType.ClosedCalculated)
            return true;
        if (questionType == eQuestionType.ClosedMultiple)
            return true;
        if (questionType == eQuestionType.ClosedSingle)
            return true;
        if (questionType == eQuestionType.Probability)
            return true;
        if (questionType == eQuestionType.ClosedVariable)
            return true;
        if (questionType == eQuestionType.LoopClosedCalculated)
            return true;
        if (questionType == eQuestionType.LoopClosedMultiple)
            return true;
        if (questionType == eQuestionType.LoopClosedSingle)
            return true;
        if (questionType == eQuestionType.LoopNumeric)
            return false;
        if (questionType == eQuestionType.LoopNumericDiscrete)
            return true;
        if (questionType == eQuestionType.LoopNumericIntervals)
            return true;
        if (questionType == eQuestionType.LoopOpen)
            return false;
        if (questionType == eQuestionType.Numeric)
            return false;
        if (questionType == eQuestionType.NumericIntervals)
            return true;
        if (questionType == eQuestionType.NumericDiscrete)
            return true;
        if (questionType == eQuestionType.NumericVariable)
            return false;
        if (questionType == eQuestionType.Open)
            return false;
        return false;
    }
}
