using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;

using Dundas.Charting.WebControl;
using System.ComponentModel.Design;
using System.Drawing.Design;
using Dundas.Charting.WebControl.Design;
using System.Web;
using Dundas.Charting.WebControl.Utilities;


namespace ChartCommands
{
	/// <summary>
	/// Modal dialog that edits one text property, highlighting and protecting the keywords that
	/// apply to that class and property.
	/// </summary>
	internal class KeywordTextForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.RichTextBox richTextBox; 
		private System.Windows.Forms.GroupBox groupBoxKeywords;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.Button buttonEdit;
		private System.Windows.Forms.Label labelInstructions;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;
		private string classTypeName = string.Empty;
		private string propertyName = string.Empty;
		private string oldExpression = string.Empty;
		/// <summary>
		/// Only the OK handler overwrites this, so after Cancel it still holds the initial string.
		/// </summary>
		public string ResultText = string.Empty;
		/// <summary>
		/// The default of 9 applies only with the parameterless constructor.
		/// </summary>
		private int maxYValueIndex = 9;

		internal System.Collections.ArrayList keywords;
		public KeywordsRegistry Registry;
		/// <summary>
		/// Assigning Rtf or Text raises TextChanged and SelectionChanged again; this flag stops
		/// those handlers from re-entering.
		/// </summary>
		bool isUpdating;
		/// <summary>
		/// Set by FormatKeywords to the keyword name plus its position, or empty when the caret is
		/// outside every keyword.
		/// </summary>
		private string currentType = string.Empty; 
		/// <summary>
		/// The keyword span under the caret, in control text offsets, set on every FormatKeywords
		/// call; no keyword gives start -1 and length 0.
		/// </summary>
		private int keywordStart = -1;
		private int keywordLength = -1; 

		public KeywordTextForm()
		{
			this.InitializeComponent();
		}

		public KeywordTextForm(string initialString, string classTypeName, string propertyName, int maxYValueIndex)
		{
			this.InitializeComponent();
			this.classTypeName= classTypeName;
			this.propertyName= propertyName;
			this.maxYValueIndex = maxYValueIndex;
			this.oldExpression = initialString;
			this.ResultText = initialString;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.richTextBox = new System.Windows.Forms.RichTextBox(); 
			this.groupBoxKeywords = new System.Windows.Forms.GroupBox();
			this.buttonEdit = new System.Windows.Forms.Button();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.labelInstructions = new System.Windows.Forms.Label();
			this.groupBoxKeywords.SuspendLayout();
			this.SuspendLayout();
			// 
			// richTextBox
			// 
			this.richTextBox.Location = new System.Drawing.Point(16, 24);
			this.richTextBox.Name = StringDecoder.Decode("ᓛᓒᓌᓑᒽᓎᓡᓝᒫᓘᓡ");
			this.richTextBox.Size = new System.Drawing.Size(320, 72);
			this.richTextBox.TabIndex = 0;
			this.richTextBox.Text = StringDecoder.Decode("ᓛᓒᓌᓑᒽᓎᓡᓝᒫᓘᓡ");
			this.richTextBox.WordWrap = false;
			this.richTextBox.SelectionChanged += new System.EventHandler(this.richTextBox_SelectionChanged);
			this.richTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.richTextBox_KeyDown);
			this.richTextBox.KeyPress+= new System.Windows.Forms.KeyPressEventHandler(this.richTextBox_KeyPress);
			this.richTextBox.TextChanged += new System.EventHandler(this.richTextBox_TextChanged);
			// 
			// groupBoxKeywords
			// 
			this.groupBoxKeywords.Controls.Add(this.buttonEdit);
			this.groupBoxKeywords.Controls.Add(this.buttonAdd);
			this.groupBoxKeywords.Controls.Add(this.richTextBox);
			this.groupBoxKeywords.Location = new System.Drawing.Point(8, 64);
			this.groupBoxKeywords.Name = StringDecoder.Decode("ᓐᓛᓘᓞᓙᒫᓘᓡᒼᓝᓛᓒᓗᓐ");
			this.groupBoxKeywords.Size = new System.Drawing.Size(520, 104);
			this.groupBoxKeywords.TabIndex = 1;
			this.groupBoxKeywords.TabStop = false;
			this.groupBoxKeywords.Text = StringDecoder.Decode("ᒉᒏᒼᓝᓛᓒᓗᓐᒉᓠᓒᓝᓑᒉᒴᓎᓢᓠᓘᓛᓍᓜᒣᒉ");
			// 
			// buttonEdit
			// 
			this.buttonEdit.Enabled = false;
			this.buttonEdit.Location = new System.Drawing.Point(352, 64);
			this.buttonEdit.Name = StringDecoder.Decode("ᓋᓞᓝᓝᓘᓗᒮᓍᓒᓝ");
			this.buttonEdit.Size = new System.Drawing.Size(152, 23);
			this.buttonEdit.TabIndex = 2;
			this.buttonEdit.Text = StringDecoder.Decode("ᒏᒮᓍᓒᓝᒉᒴᓎᓢᓠᓘᓛᓍ");
			this.buttonEdit.Click += new System.EventHandler(this.button_edit_Click);
			// 
			// buttonAdd
			// 
			this.buttonAdd.Location = new System.Drawing.Point(352, 32);
			this.buttonAdd.Name = StringDecoder.Decode("ᓋᓞᓝᓝᓘᓗᒲᓗᓜᓎᓛᓝ");
			this.buttonAdd.Size = new System.Drawing.Size(152, 23);
			this.buttonAdd.TabIndex = 1;
			this.buttonAdd.Text = StringDecoder.Decode("ᒏᒲᓗᓜᓎᓛᓝᒉᒷᓎᓠᒉᒴᓎᓢᓠᓘᓛᓍ");
			this.buttonAdd.Click += new System.EventHandler(this.button_addExpression_Click);
			// 
			// buttonOk
			// 
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOk.Location = new System.Drawing.Point(176, 180);
			this.buttonOk.Name = StringDecoder.Decode("ᓋᓞᓝᓝᓘᓗᒸᓔ");
			this.buttonOk.Size = new System.Drawing.Size(75, 23);
			this.buttonOk.TabIndex = 2;
			this.buttonOk.Text = "OK";
			this.buttonOk.Click += new System.EventHandler(this.button_ok_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(288, 180);
			this.buttonCancel.Name = StringDecoder.Decode("ᓋᓞᓝᓝᓘᓗᒬᓊᓗᓌᓎᓕ");
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "Cancel";
			// 
			// labelInstructions
			// 
			this.labelInstructions.Location = new System.Drawing.Point(8, 8);
			this.labelInstructions.Name = StringDecoder.Decode("ᓕᓊᓋᓎᓕᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗ");
			this.labelInstructions.Size = new System.Drawing.Size(528, 48);
			this.labelInstructions.TabIndex = 0;
			this.labelInstructions.Text = StringDecoder.Decode("ᒲᓗᒉᓝᓑᓎᒉᓝᓎᓡᓝᒉᓎᓍᓒᓝᓘᓛᒉᓋᓎᓕᓘᓠᒕᒉᓢᓘᓞᒉᓌᓊᓗᒉᓒᓗᓙᓞᓝᒉᓜᓝᓊᓝᓒᓌᒉᓝᓎᓡᓝᒉᓊᓗᓍᒉᓊᓗᓢᒉᓗᓞᓖᓋᓎᓛᒉᓘᓏᒉᓔᓎᓢᓠᓘᓛᓍᓜᒗᒉᒪᒉᓔᓎᓢᓠᓘᓛᓍᒉᓒᓜᒉᓊᒉᓜᓙᓎᓌᓒᓊᓕᒉᓏᓘᓛᓖᓊᓝᓝᓎᓍᒉᓌᓑᓊᓛᓊᓌᓝᓎᓛᒉᓜᓎᓚᓞᓎᓗᓌᓎᒉᓠᓑᓒᓌᓑᒉᓒᓜᒉᓛᓎᓙᓕᓊᓌᓎᓍᒉᓋᓢᒉᓊᓗᒉᓊᓜᓜᓘᓌᓒᓊᓝᓎᓍᒉᓌᓑᓊᓛᓝᒉᓜᓎᓛᓒᓎᓜᒉᓟᓊᓕᓞᓎᒉᓘᓛᒉᓌᓊᓕᓌᓞᓕᓊᓝᓎᓍᒉᓟᓊᓕᓞᓎᒗᒉᒵᓒᓗᓎᒉᓋᓛᓎᓊᓔᓜᒉᓖᓊᓢᒉᓋᓎᒉᓒᓗᓜᓎᓛᓝᓎᓍᒉᓋᓢᒉᓙᓛᓎᓜᓜᓒᓗᓐᒉᒮᓗᓝᓎᓛᒉᓒᓗᒉᓝᓑᓎᒉᓝᓎᓡᓝᒉᓎᓍᓒᓝᓘᓛᒗ");
			// 
			// KeywordTextForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(538, 215);
			this.Controls.Add(this.labelInstructions);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.groupBoxKeywords);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = StringDecoder.Decode("ᒴᓎᓢᓠᓘᓛᓍᓜᒼᓝᓛᓒᓗᓐᒮᓍᓒᓝᓘᓛᒯᓘᓛᓖ");
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = StringDecoder.Decode("ᒼᓝᓛᓒᓗᓐᒉᒴᓎᓢᓠᓘᓛᓍᓜᒉᒮᓍᓒᓝᓘᓛ");
			this.Load += new System.EventHandler(this.Form_KeywordExpressionEditor_Load);
			this.groupBoxKeywords.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#region Form Events

		/// <summary>
		/// Updates keyword list on load.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Form_KeywordExpressionEditor_Load(object sender, System.EventArgs e)
		{
			labelInstructions.Text = labelInstructions.Text.Replace( StringDecoder.Decode("ᓅᓗ"), StringDecoder.Decode("ᑳ") );

			// Must run before GetLabelRtf, which walks this list, so Registry has to be assigned
			// before the form loads.
			keywords = this.GetKeywordsArrayList();

			// With no matching keywords there is nothing to insert or edit.
			if(this.keywords.Count == 0)
			{
				this.buttonAdd.Enabled = false;
				this.buttonEdit.Enabled = false;
			}

			this.richTextBox.Rtf = this.GetLabelRtf(this.oldExpression);
		}

		/// <summary>
		/// Adds a new keyword.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void button_addExpression_Click(object sender, System.EventArgs e)
		{
			KeywordInputForm selector = new KeywordInputForm(
				this.keywords,string.Empty, this.maxYValueIndex);
			if( selector.ShowDialog() == DialogResult.OK)
			{
				// With the caret inside a keyword, the new one goes after that keyword, separated
				// by a space, so the two are not matched as one span.
				if(this.keywordLength > 0)
				{
					this.richTextBox.SelectionStart = this.keywordStart + this.keywordLength;  
					this.richTextBox.SelectionLength = 0;
					this.richTextBox.SelectedText = " " + selector.aliasName;
				}
				else
				{
					this.richTextBox.SelectionLength = keywordLength;
					this.richTextBox.SelectedText = selector.aliasName;
				}
			}
			this.richTextBox.Focus();
		}

		/// <summary>
		/// Edits the selected keyword.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void button_edit_Click(object sender, System.EventArgs e)
		{
			// Edit is enabled only while currentType is non-empty, which is set together with
			// keywordStart and keywordLength.
			string selectedText = this.richTextBox.Text.Substring(keywordStart,keywordLength);
			KeywordInputForm keywordForm = new KeywordInputForm(
				this.keywords, selectedText, this.maxYValueIndex );
			if( keywordForm.ShowDialog() == DialogResult.OK )
			{
				int start = keywordStart;
				int end = keywordLength;
				// Assigning Text raises TextChanged, which rebuilds the highlighting.
				this.richTextBox.Text = this.richTextBox.Text.Substring(0,start) + keywordForm.aliasName + this.richTextBox.Text.Substring(start+end); 
			
				// Set the starting point.
				this.richTextBox.SelectionStart = start + keywordForm.aliasName.Length;
			}
			this.richTextBox.Focus();
			
		}

		/// <summary>
		/// Parses keywords and expression on change.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void richTextBox_TextChanged(object sender, System.EventArgs e)
		{
			// Check flag
			if (!isUpdating)
			{
				// Set flag
				isUpdating = true;

				// Save current posision and selection
				int selectionStart = this.richTextBox.SelectionStart;
				// Assigning Rtf resets the caret, so it is saved here and restored after.
				int selectionLength = this.richTextBox.SelectionLength;

				// Parse rich text box
				this.richTextBox.Rtf = this.GetLabelRtf(this.richTextBox.Text);

				// Restore position and selection
				this.richTextBox.SelectionStart = selectionStart;
				this.richTextBox.SelectionLength = selectionLength;
			
				// Clear flag
				isUpdating = false;
			}		
		}



		/// <summary>
		/// Parses the text in the rich text box when the selection changes.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void richTextBox_SelectionChanged(object sender, System.EventArgs e)
		{
			//
			// NOTE: When a keyword is selected the deletion is handeled in
			// KeyDown event handler. So no need to delete here
			//

			// Ignore shift key
			if( (Control.ModifierKeys & Keys.Shift) == Keys.Shift )
			{
				// Do nothing!
			}
			else
			{
				// Check flag
				if(!isUpdating)
				{
					// Set flag
					isUpdating = true;
					
					// Check if parsing is necessary
					string label = this.currentType;
					// This call also updates currentType as a side effect. Rtf is rebuilt only
					// when the caret enters, leaves or changes keyword, so the bold mark follows
					// the caret.
					string text = this.GetLabelRtf(this.richTextBox.Text);
					if( label != this.currentType )
					{
						// Save current position and selection
						int oldStart = this.richTextBox.SelectionStart;
						int oldLength = this.richTextBox.SelectionLength;

						// Update label
						this.richTextBox.Rtf = text;

						// Restore position
						this.richTextBox.SelectionStart = oldStart;
						this.richTextBox.SelectionLength = 0;
					}

					// Clear flag
					isUpdating = false;
				}
			}

		}


		//
		// This event handler replaces an opening bracket typed inside a keyword
		// with an escaped bracket pair.
		//
		private void richTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Check if '{' is pressed and if the previous character is blue
			if( e.KeyChar == '{' &&	this.richTextBox.SelectionColor == Color.Blue)
			{
				// Stop user input from being inserted in rich text box
				e.Handled = true;

				// Insert the bracket pair instead
				this.richTextBox.SelectedText = StringDecoder.Decode("ᓤᓦ");
				
				// Move cursor back by one character
				this.richTextBox.SelectionStart = this.richTextBox.SelectionStart - 1;
			}
		}


		/// <summary>
		/// Delete with the caret inside a keyword removes the whole keyword, so keywords are never
		/// partly deleted.
		/// </summary>
		private void richTextBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			//
			// Handle <Delete>
			//
			if( e.KeyCode == Keys.Delete && this.keywordStart >= 0 && 
				this.keywordLength > 0 )
			{
				//
				// Protected keyword
				//
				int position = this.keywordStart;

				// Remove word
				string text = this.richTextBox.Text.Substring(0, this.keywordStart);
				// Assigning Text raises TextChanged, which reparses and re-highlights.
				text += this.richTextBox.Text.Substring(this.keywordStart + this.keywordLength);
				this.richTextBox.Text = text;

				// Update position
				this.richTextBox.SelectionStart = position;

				// Tell control to ignore key
				e.Handled = true;
			}
		}

		/// <summary>
		/// Stores the text of the rich text box as the result.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void button_ok_Click(object sender, System.EventArgs e)
		{
			this.ResultText = this.richTextBox.Text;
			this.ResultText = this.ResultText.Replace(StringDecoder.Decode("ᑶᑳ"), StringDecoder.Decode("ᓅᓗ"));
			this.ResultText = this.ResultText.Replace( StringDecoder.Decode("ᑳ"), StringDecoder.Decode("ᓅᓗ") );
		}
		#endregion

		#region Utilities

		/// <summary>
		/// Returns the text formatted as rich text with keywords highlighted.
		/// </summary>
		private string GetLabelRtf(string text)
		{
			// The result is assigned to RichTextBox.Rtf, so the header, body and closing pieces
			// must together stay a well-formed document.
			string rtfString = StringDecoder.Decode("ᓤᓅᓛᓝᓏᒚᓅᓊᓗᓜᓒᓅᓊᓗᓜᓒᓌᓙᓐᒚᒛᒞᒛᓅᓍᓎᓏᓏᒙᓅᓍᓎᓏᓕᓊᓗᓐᒚᒙᒜᒜᓤᓅᓏᓘᓗᓝᓝᓋᓕᓤᓅᓏᒙᓅᓏᓗᓒᓕᓅᓏᓌᓑᓊᓛᓜᓎᓝᒙᒉᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏᒤᓦᓦᓅᓛᓅᓗ");
			rtfString += StringDecoder.Decode("ᓤᓅᓌᓘᓕᓘᓛᓝᓋᓕᒉᒤᓅᓛᓎᓍᒙᓅᓐᓛᓎᓎᓗᒙᓅᓋᓕᓞᓎᒛᒞᒞᒤᓦᓅᓛᓅᓗ");
			rtfString += StringDecoder.Decode("ᓅᓟᓒᓎᓠᓔᓒᓗᓍᒝᓅᓞᓌᒚᓅᓙᓊᓛᓍᓅᓏᒙᓅᓏᓜᒚᒠᒉ");
			// Not pure: reads the caret and sets keywordStart, keywordLength, currentType and the
			// Edit button.
			rtfString += this.FormatKeywords(text);
			rtfString += StringDecoder.Decode("ᓅᓙᓊᓛᓅᓛᓅᓗᓦ");
			return rtfString;
		}

		/// <summary>
		/// Marks the keywords in the text, remembers the keyword at the cursor
		/// and escapes the text for rich text.
		/// </summary>
		private string FormatKeywords(string text)
		{
			string selectedKeyword = string.Empty;
			this.keywordStart = -1;
			this.keywordLength = 0;
			// Offset in the control's plain text. It is shifted below as escaping and tags
			// lengthen the text.
			int cursorPosition = this.richTextBox.SelectionStart;

			// Count the backslashes before the cursor, they are doubled below
			text = text.Replace( StringDecoder.Decode("ᓅᓗ"), StringDecoder.Decode("ᑶᑳ"));
			int backslashCount = 0;
			int index; 
			
			for( index = 0; index < text.Length && index < cursorPosition; index++)
			{
				if (text[index] == '\\') 
				{
					backslashCount++;
				}
			}
			// Each backslash before the caret is doubled on the next line, so the caret moves by
			// that count. Example: "a\b" with the caret at 3 becomes "a\\b" with the caret at 4.
			cursorPosition += backslashCount;

			// Done before tags are inserted, so only the user's text is escaped.
			text = text.Replace("\\","\\\\");
			
			
			foreach( KeywordInfo keyInfo in this.keywords)
			{
				// Get all keyword spellings
				string[] array_keywords = keyInfo.GetKeywords();

				// Find keyword in text
				foreach( string keyword in array_keywords )
				{
					// Search starting point
					int stringIndex = 0;

					// Trim keyword
					string keyWordTrimmed = keyword.Trim();
					// An empty spelling would match at every position.
					if( keyWordTrimmed.Length > 0 )
					{
						// Search for word
						while( (stringIndex = text.IndexOf(keyWordTrimmed, stringIndex))  >= 0 )
						{
							//
							// Check the key, because the key can be ex. Open or OpenClose
							//
							int count = keyWordTrimmed.Length;
							// Extends the match over a following 'Y' and at most one digit. A
							// keyword followed by "Y12" covers only "Y1".
							if( keyInfo.SupportsValueIndex )
							{
								// Check for Value index
								if( text.Length > stringIndex + count && 
									text[stringIndex+count] == 'Y' )
								{
									count ++;

									// Check for digit
									if( text.Length > stringIndex + count && 
										Char.IsDigit(text[stringIndex+count]) )
									{
										count ++;
									}
								}
							}
							if( keyInfo.SupportsFormatting )
							{
								// Check for formatting
								if( text.Length > stringIndex + count && 
									text[stringIndex+count] == '{' )
								{
									count ++;

									// Search for closing '}'
									int closingBracket = text.IndexOf("}", stringIndex + count );
									// Without a closing brace only the '{' is included. Otherwise
									// the span ends at the first '}'. Example: match at 5 with
									// length 4, '{' at 9 and '}' at 12 gives count 8.
									if( closingBracket >= 0 )
									{
										// Include formatting
										count += closingBracket - stringIndex - count + 1;
									}
								}
							}

							// Check if selection, and cursur is within word
							bool inside = false;
							// Inside means strictly after the start and at or before the end, so a
							// caret just before a keyword is outside and one just after it is
							// inside.
							if( cursorPosition > stringIndex && !(cursorPosition > stringIndex + count) )
							{
								inside = true;
							}

							//
							// build a tag 
							//
							string label_head = text.Substring(0, stringIndex);
							string label_tagString = string.Empty;
							label_tagString += StringDecoder.Decode("ᓅᓌᓏᒚ");
							if( inside )
							{
								selectedKeyword = keyInfo.Name;
								selectedKeyword = selectedKeyword + StringDecoder.Decode("ᓈᓈ") + stringIndex.ToString();
								this.keywordStart = stringIndex;
								// Converts from escaped, tagged offsets back to control text
								// offsets by subtracting the shift accumulated in cursorPosition.
								this.keywordStart -= cursorPosition - richTextBox.SelectionStart;
								this.keywordLength = count;
								label_tagString += StringDecoder.Decode("ᓅᓋ");
							}
							//build a tag 
							label_tagString += StringDecoder.Decode("ᓅᓞᓕ");
							label_tagString += StringDecoder.Decode("ᒌᓈ");
							label_tagString += text.Substring(stringIndex+1,count-1);
							label_tagString += StringDecoder.Decode("ᓅᓌᓏᒙ");
							if( inside )
							{
								label_tagString += StringDecoder.Decode("ᓅᓋᒙ");
							}
							label_tagString += StringDecoder.Decode("ᓅᓞᓕᒙᒉ");

							label_head += label_tagString;
							
							// Add tail
							label_head += text.Substring(stringIndex + count );

							// Set the string
							text = label_head;

							// Update cursor position because of insertion
							if( stringIndex < cursorPosition )
							{
								// Example: a 20-character tag around a 6-character match moves a
								// later caret by 14.
								cursorPosition += label_tagString.Length - count;
							}

							// Update next search
							stringIndex += label_tagString.Length;
						}
					}
				}
			}
			// Drives the Edit button and the change test in SelectionChanged.
			this.currentType = selectedKeyword;
			if( this.currentType.Length > 0 )
			{
				this.buttonEdit.Enabled = true;
			}
			else
			{
				this.buttonEdit.Enabled = false;
			}
			// The two-character sequence is handled before its single-character part, and the
			// marker restore runs last.
			text = text.Replace( StringDecoder.Decode("ᑶᑳ"), StringDecoder.Decode("ᓅᓙᓊᓛᒉ"));
			text = text.Replace( StringDecoder.Decode("ᑳ"), StringDecoder.Decode("ᓅᓙᓊᓛᒉ") );
			text = text.Replace( StringDecoder.Decode("ᓅᓗ"), StringDecoder.Decode("ᓅᓙᓊᓛᒉ") );
			text = text.Replace( StringDecoder.Decode("ᓤ"), StringDecoder.Decode("ᓅᓤ") );
			text = text.Replace( StringDecoder.Decode("ᓦ"), StringDecoder.Decode("ᓅᓦ") );
			return text.Replace( StringDecoder.Decode("ᒌᓈ"), StringDecoder.Decode("ᒌ") );
		}

		/// <summary>
		/// Returns keywords stored in registry as an array list.
		/// </summary>
		/// <returns></returns>
		private ArrayList GetKeywordsArrayList()
		{
			// Stays empty when Registry is null or either name is empty, which disables Add and
			// Edit.
			ArrayList keywords = new ArrayList();
			if( this.Registry != null && 
				this.propertyName.Length > 0 && 
				this.classTypeName.Length > 0 )
			{
				foreach( KeywordInfo keywordInfo in this.Registry.List )
				{
					// Check if type matches
					bool typeMatches = false;
					// Comma-separated lists with trimmed entries and exact, case-sensitive
					// matches.
					string[] array_types = keywordInfo.AppliesToTypes.Split(',');
					foreach( string type in array_types )
					{
						if( this.classTypeName == type.Trim() )
						{
							typeMatches = true;
							break;
						}
					}

					// Check if property matches
					if( typeMatches )
					{
						string[] array_properties = keywordInfo.AppliesToProperties.Split(',');
						foreach( string property in array_properties )
						{
							if( this.propertyName == property.Trim() )
							{
								// The break adds each KeywordInfo at most once.
								keywords.Add(keywordInfo);
								break;
							}
						}
					}
				}
			}
			return keywords;
		}
		#endregion
	}
}
