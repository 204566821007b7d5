/*
 * Builds the chart commands for adding annotations: one group command that opens a menu of
 * add-annotation sub-commands, and one command per annotation kind whose text, description and
 * image come from its ChartCommandType name. UpdateAnnotationName turns the enum name into a
 * spaced display name. SetDefaultItems refreshes that name before filling in any empty text or
 * description. GetImageName maps the same trimmed enum name to an image resource path, and
 * GetEnableState reports false for every type.
 */
using Dundas.Charting.WebControl;
using Dundas.Charting.WebControl.Commands;
using System.Collections;

namespace ChartCommands
{
  internal class CommandAnnotation : CommandExecutor, ICommandItem
  {
    /// <summary>
    /// Display name used in the text and description formats; the constructor computes it and
    /// SetDefaultItems computes it again.
    /// </summary>
    private string annotationName = string.Empty;
    internal CommandAnnotation(ChartCommandType commandType) : base(commandType)
    {
      this.UpdateAnnotationName();
    }
    private void UpdateAnnotationName()
    {
      if (type != ChartCommandType.AddAnnotationGroup)
      {
        // Removes two decoded substrings from the enum name so that only the part naming the
        // annotation kind is left for spacing.
        string name = type.ToString().Replace(StringDecoder.Decode("ᒪᓗᓗᓘᓝᓊᓝᓝᓒᓘᓗ"), StringDecoder.Decode("")).Replace(StringDecoder.Decode("ᒪᓍᓍ"), StringDecoder.Decode(""));
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        char character;
        string text = name;
        for (int index = 0; index < text.Length; index++)
        {
          character = text[index];
          if (char.IsUpper(character) || char.IsDigit(character))
          {
            if (builder.Length > 0)
            {
              builder.Append(' ');
            }
          }
          builder.Append(character);
        }
        annotationName = builder.ToString().Replace(StringDecoder.Decode("ᒜᒉᒭ"), StringDecoder.Decode("ᒜᒭ"));
      }
      else
      {
        annotationName = StringDecoder.Decode("ᒪᓗᓗᓘᓝᓊᓝᓒᓘᓗ");
      }
    }
    internal override bool IsSupportState()
    {
      return true;
    }
    internal override bool GetEnableState(Command cmd, object context, string parameters)
    {
      return false;
    }
    protected internal override CommandInterfaceType GetCommandIType()
    {
      if (Type == ChartCommandType.AddAnnotationGroup)
      {
        return CommandInterfaceType.Mixed;
      }
      return base.GetCommandIType();
    }
    protected internal override CommandPopupStyle GetCommandPopupStyle()
    {
      if (Type == ChartCommandType.AddAnnotationGroup)
      {
        return CommandPopupStyle.Menu;
      }
      return base.GetCommandPopupStyle();
    }
    protected internal override ChartCommandType[] GetSubCommandTypes()
    {
      if (Type == ChartCommandType.AddAnnotationGroup)
      {
        // Collects, in enum declaration order, every ChartCommandType whose name ends with the
        // decoded suffix and skips the one name compared against, so new members with that suffix
        // join the menu without changes here.
        System.Collections.ArrayList commandTypes = new System.Collections.ArrayList();
        string[] names = System.Enum.GetNames(typeof(ChartCommandType));
        foreach (string name in names)
        {
          if (name.EndsWith(StringDecoder.Decode("ᒪᓗᓗᓘᓝᓊᓝᓒᓘᓗ")) && name.CompareTo(StringDecoder.Decode("ᒪᓍᓍᒪᓗᓗᓘᓝᓊᓝᓒᓘᓗ")) != 0)
          {
            commandTypes.Add((ChartCommandType)System.Enum.Parse(typeof(ChartCommandType), name));
          }
        }
        return (ChartCommandType[])commandTypes.ToArray(typeof(ChartCommandType));
      }
      return base.GetSubCommandTypes();
    }
    protected override void SetDefaultItems()
    {
      this.UpdateAnnotationName();
      base.SetDefaultItems();
      string format = string.Empty;
      // Existing text and description are kept; only empty ones get the formatted defaults, and
      // the Replace collapses a doubled sequence into a single one.
      if (text == string.Empty)
      {
        format = ChartUI.GetFormattedString(StringDecoder.Decode("ᒪᓍᓍᒪᓗᓗᓘᓝᓊᓝᓒᓘᓗᒭᓎᓏᓊᓞᓕᓝᒗᒽᓎᓡᓝ"));
        text = string.Format(format, annotationName).Replace(StringDecoder.Decode("ᒉᒉ"), StringDecoder.Decode("ᒉ"));
      }
      if (description == string.Empty)
      {
        format = ChartUI.GetFormattedString(StringDecoder.Decode("ᒪᓍᓍᒪᓗᓗᓘᓝᓊᓝᓒᓘᓗᒭᓎᓏᓊᓞᓕᓝᒗᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗ"));
        description = string.Format(format, annotationName).Replace(StringDecoder.Decode("ᒉᒉ"), StringDecoder.Decode("ᒉ"));
      }
    }
    protected override string GetImageName()
    {
      // Uses the same trimming as UpdateAnnotationName, so the image name and the display name
      // come from the same part of the enum name.
      string name = type.ToString().Replace(StringDecoder.Decode("ᒪᓗᓗᓘᓝᓊᓝᓒᓘᓗ"), StringDecoder.Decode("")).Replace(StringDecoder.Decode("ᒪᓍᓍ"), StringDecoder.Decode(""));
      string imageName = string.Format(StringDecoder.Decode("ᓤᒙᓦᒗᓤᒚᓦᒣᒣᒪᓗᓗᓘᓝᓊᓝᓒᓘᓗᓤᒛᓦ"), typeof(ChartUI).Namespace, StringDecoder.Decode("ᒼᓘᓞᓛᓌᓎᒬᓘᓍᓎᒗᒬᓘᓖᓖᓊᓗᓍᓜᒗᒲᓖᓊᓐᓎᓜ"), name);
      return imageName;
    }
  }
}
