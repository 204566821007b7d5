using System;
using System.Windows.Forms;

namespace ChartCommands
{
	/// <summary>
	/// UITypeEditor Used in design time for value of 
	///	properties with FlagsAttribute.
	///	Shows editType as a Flags Enum in a 
	///	CheckedListBox ComponentModel.
	/// </summary>
	internal class CheckedEnumEditor : System.Drawing.Design.UITypeEditor
	{
		/// <summary>
		/// The value of the property for which to edit.
		/// </summary>
		private Type m_editType;

		/// <summary>
		/// Editor service used to show the drop-down control.
		/// </summary>
		private System.Windows.Forms.Design.IWindowsFormsEditorService svc;

		/// <summary>
		/// Property Value UITypeEditor should return
		/// </summary>
		/// <param name="context">
	    /// An ITypeDescriptorContext that can be used to gain additional context information
	    /// </param>
		/// <param name="provider">
		/// The IServiceProvider class that will allow the procedure to gain access to an instance of the manager interface service.
		/// </param>
		/// <param name="value">
		/// The IValue
		/// </param>
		/// <returns></returns>
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, 
										 System.IServiceProvider provider, 
										 object value)
		{
			// Without an instance being edited or a service provider there is no drop-down to
			// show, so the incoming value is returned unchanged.
			if(context != null && context.Instance != null 
				&& provider != null)
			{
				// The editor service hosts the drop-down inside the property grid; when it is
				// absent, editing is skipped and the value is returned as it came.
				svc = (System.Windows.Forms.Design.IWindowsFormsEditorService)
								provider.GetService(typeof( System.Windows.Forms.Design.IWindowsFormsEditorService ));

				if(svc != null)
				{
					// The runtime type of a non-null value is used first; a null value falls back
					// to the declared property type, so the list can still be built with nothing
					// checked.
					if(value != null)
					{
						m_editType = value.GetType();
					}
					else if(context != null && context.PropertyDescriptor != null)
					{
						m_editType = context.PropertyDescriptor.PropertyType;
					}

					if(m_editType != null)
					{
						EnumFlagsListBox dropDown = new EnumFlagsListBox(value, m_editType);
						// DropDownControl blocks until the drop-down closes, so the checked items
						// are read only after the user has finished.
						svc.DropDownControl(dropDown);
						value = dropDown.GetFlagsValue();
					}
				}
			}	
			
			return value;
		}

		/// <summary>
		/// Override Gets the editor style used by the EditValue method.
		/// </summary>
		/// <param name="context">
		/// An ITypeDescriptorContext that can be used to gain additional context information
		/// </param>
		/// <returns>
		/// A UITypeEditorEditStyle that indicates the style of editor used by the EditValue method
		/// </returns>
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(
							System.ComponentModel.ITypeDescriptorContext context)
		{
			// Drop-down style is reported only when there is an instance, matching the guard in
			// EditValue; otherwise the base style applies.
			if(context != null && context.Instance != null)
			{
				return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
			}
			
			return base.GetEditStyle (context);
		}		
	}

	/// <summary>
	/// CheckedListBox showing the members of a flags enumeration
	/// with an int underlying type.
	/// </summary>
	internal class EnumFlagsListBox : CheckedListBox
	{
		// value being edited
		private object editValue;

		// enumeration type being edited
		private Type editType;

		/// <summary>
		/// Creates the list for the specified value and enumeration type.
		/// </summary>
		/// <param name="editValue">The value to edit.</param>
		/// <param name="editType">The enumeration type.</param>
		public EnumFlagsListBox(object editValue, Type editType)
		{
			this.editValue = editValue;
			this.editType = editType;
			this.BorderStyle = System.Windows.Forms.BorderStyle.None;
			FillItems();
		}

		/// <summary>
		/// Adds one checked or unchecked item for each non-zero enumeration member.
		/// </summary>
		private void FillItems()
		{
			// Both checks throw before any item is added, so the int casts below only ever see
			// enums with an int underlying type.
			if(!editType.IsEnum)
			{
				throw new ArgumentException(StringDecoder.Decode("ᒾᒲᒉᓝᓢᓙᓎᒉᓎᓍᓒᓝᓘᓛᒉᓖᓊᓢᒉᓋᓎᒉᓜᓎᓝᒉᓏᓘᓛᒉᓝᓑᓎᒉᓎᓗᓞᓖᓎᓛᓊᓝᓒᓘᓗᓜᒉᓘᓗᓕᓢᒗ"));
			}

			if(Enum.GetUnderlyingType(editType) != typeof(int))
			{
				throw new ArgumentException(StringDecoder.Decode("ᒾᒲᒉᓝᓢᓙᓎᒉᓎᓍᓒᓝᓘᓛᒉᓖᓊᓢᒉᓋᓎᒉᓜᓎᓝᒉᓏᓘᓛᒉᓝᓑᓎᒉᓎᓗᓞᓖᓎᓛᓊᓝᓒᓘᓗᓜᒉᓠᓒᓝᓑᒉᒲᓗᓝᒜᒛᒉᓞᓗᓍᓎᓛᓕᓢᓒᓗᓐᒉᓝᓢᓙᓎᒉᓘᓗᓕᓢᒗ"));
			}

			// A null value counts as no flags set, so every item starts unchecked.
			int currentValue = 0;
			if(editValue != null)
			{
				currentValue = (int)editValue;
			}

			int flag;
			bool isChecked;
			foreach(object enumValue in Enum.GetValues(editType))
			{
				flag = (int)enumValue;
				// Zero members are skipped because (x & 0) == 0 holds for every value, so they
				// would always show as checked.
				if(flag != 0)
				{
					// A member is checked only when all of its bits are set; e.g. with current 6
					// (0b110), member 2 is checked but member 3 (0b011) is not.
					isChecked = (currentValue & flag) == flag;
					Items.Add(Enum.GetName(editType, enumValue), isChecked);
				}
			}
		}

		/// <summary>
		/// Combines the checked items into an enumeration value.
		/// </summary>
		/// <returns>The resulting enumeration value.</returns>
		public object GetFlagsValue()
		{
			int result = 0;
			int flag;
			foreach(object item in CheckedItems)
			{
				// Items hold member names, so each is parsed back to its value; checking a
				// combined member together with its parts adds no extra bits, since OR repeats
				// harmlessly.
				flag = (int)Enum.Parse(editType, (string)item);
				result |= flag;
			}

			// Converted back to the enum type so the property receives an enum, not an int; with
			// nothing checked the result is the zero value.
			return Enum.ToObject(editType, result);
		}
	}
}
