/*
 * Builds the palette commands: a group container whose menu lists the palette sub-commands, a
 * default command that resets the chart's appearance, and one command per ChartAppearanceStyle.
 * UpdateStyleName derives both the style to apply and the spaced display name from the command
 * type. It runs only from SetDefaultItems, so Execute depends on SetDefaultItems having run first;
 * otherwise appearanceStyle keeps its field default. Execute either resets the appearance or
 * applies a theme, then marks the toolbar for redraw.
 */
using Dundas.Charting.WebControl;
using Dundas.Charting.WebControl.Commands;

namespace ChartCommands
{
  internal class CommandSelectPalette : CommandExecutor
  {
    /// <summary>
    /// Set only by UpdateStyleName and read by Execute to choose between a reset and a theme.
    /// </summary>
    private ChartAppearanceStyle appearanceStyle;
    private string styleName = StringDecoder.Decode("ᒬᓞᓛᓛᓎᓗᓝ");
    internal CommandSelectPalette(ChartCommandType type) : base(type)
    {
    }
    private void UpdateStyleName()
    {
      if (type != ChartCommandType.SelectPaletteGroup)
      {
        string name = StringDecoder.Decode("ᒭᓎᓏᓊᓞᓕᓝ");
        string styleId;
        if (type != ChartCommandType.SelectPaletteDefault)
        {
          // Strips the decoded prefix and parses the rest case-insensitively. Enum.Parse throws if
          // the remainder names no ChartAppearanceStyle, so each non-default palette command type
          // needs a matching style.
          styleId = type.ToString().Replace(StringDecoder.Decode("ᒼᓎᓕᓎᓌᓝᒹᓊᓕᓎᓝᓝᓎ"), StringDecoder.Decode(""));
          appearanceStyle = (ChartAppearanceStyle)System.Enum.Parse(typeof(ChartAppearanceStyle), styleId, true);
          name = appearanceStyle.ToString();
        }
        else
        {
          appearanceStyle = ChartAppearanceStyle.Current;
        }
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        char character;
        string text = name;
        // Only uppercase letters get a leading space, unlike in the annotation commands, so a name
        // such as "EarthTones" gives "Earth Tones" while digits stay attached, as in "Line3 D".
        for (int index = 0; index < text.Length; index++)
        {
          character = text[index];
          if (char.IsUpper(character) && builder.Length > 0)
          {
            builder.Append(' ');
          }
          builder.Append(character);
        }
        styleName = builder.ToString();
      }
      else
      {
        styleName = StringDecoder.Decode("ᒭᓎᓏᓊᓞᓕᓝ");
      }
    }
    protected override void SetDefaultItems()
    {
      this.UpdateStyleName();
      base.SetDefaultItems();
      if (type != ChartCommandType.SelectPaletteGroup)
      {
        string format = string.Empty;
        // Text or description is rebuilt when it is empty or still contains the decoded
        // placeholder token, meaning it holds an unformatted template.
        if (text == string.Empty || text.IndexOf(StringDecoder.Decode("ᓤᒙᓦ")) != -1)
        {
          format = ChartUI.GetFormattedString(StringDecoder.Decode("ᒼᓎᓕᓎᓌᓝᒹᓊᓕᓎᓝᓝᓎᒭᓎᓏᓊᓞᓕᓝᒗᒽᓎᓡᓝ"));
          text = string.Format(format, styleName);
        }
        if (description == string.Empty || description.IndexOf(StringDecoder.Decode("ᓤᒙᓦ")) != -1)
        {
          format = ChartUI.GetFormattedString(StringDecoder.Decode("ᒼᓎᓕᓎᓌᓝᒹᓊᓕᓎᓝᓝᓎᒭᓎᓏᓊᓞᓕᓝᒗᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗ"));
          description = string.Format(format, styleName);
        }
      }
    }
    protected internal override CommandInterfaceType GetCommandIType()
    {
      if (Type == ChartCommandType.SelectPaletteGroup)
      {
        return CommandInterfaceType.Container;
      }
      return base.GetCommandIType();
    }
    protected internal override CommandPopupStyle GetCommandPopupStyle()
    {
      if (Type == ChartCommandType.SelectPaletteGroup)
      {
        return CommandPopupStyle.Menu;
      }
      return base.GetCommandPopupStyle();
    }
    protected internal override ChartCommandType[] GetSubCommandTypes()
    {
      if (Type == ChartCommandType.SelectPaletteGroup)
      {
        System.Collections.ArrayList commandTypes = new System.Collections.ArrayList();
        string[] names = System.Enum.GetNames(typeof(ChartCommandType));
        foreach (string name in names)
        {
          // Sub-commands are every enum name starting with the decoded prefix except the one name
          // compared against, in declaration order.
          if (name.StartsWith(StringDecoder.Decode("ᒼᓎᓕᓎᓌᓝᒹᓊᓕᓎᓝᓝᓎ")) && name.CompareTo(StringDecoder.Decode("ᒼᓎᓕᓎᓌᓝᒹᓊᓕᓎᓝᓝᓎᒰᓛᓘᓞᓙ")) != 0)
          {
            commandTypes.Add((ChartCommandType)System.Enum.Parse(typeof(ChartCommandType), name));
          }
        }
        return (ChartCommandType[])commandTypes.ToArray(typeof(ChartCommandType));
      }
      return base.GetSubCommandTypes();
    }
    internal override CommandResult Execute(Command cmd, object selectedObject, string parameters)
    {
      Chart chart = cmd.ChartUI.ChartObj;
      if (appearanceStyle == ChartAppearanceStyle.Current)
      {
        this.ResetAppearance(chart);
      }
      else
      {
        ChartThemes.ApplyAppearance(chart, this.appearanceStyle);
      }
      // Marks the toolbar dirty so that it is rebuilt after the appearance change.
      chart.UI.Toolbar.MarkDirty();
      return new CommandResult();
    }
    private void ResetAppearance(Chart chart)
    {
      // Restricts Reset to the properties named in these two lists.
      chart.Serializer.SerializableContent = StringDecoder.Decode("ᒓᒗᒷᓊᓖᓎᒕᒉᒓᒗᒫᓊᓌᓔᒓᒕᒉᒓᒗᒫᓘᓛᓍᓎᓛᒓᒕᒉᒓᒗᒵᓒᓗᓎᒓᒕᒉᒓᒗᒹᓊᓕᓎᓝᓝᓎᒕᒉᒓᒗᒯᓘᓗᓝᒓᒕᒉᒓᒗᒬᓘᓕᓘᓛᒕᒉᒓᒗᒼᓑᓊᓍᓘᓠᒓᒕᒉᒓᒗᒶᓊᓛᓔᓎᓛᒬᓘᓕᓘᓛᒕᒉᒓᒗᒶᓊᓛᓔᓎᓛᒫᓘᓛᓍᓎᓛᒬᓘᓕᓘᓛᒕᒉᒓᒗᒶᓊᓛᓔᓎᓛᒲᓖᓊᓐᓎᒕᒉᒓᒗᒶᓊᓛᓔᓎᓛᒲᓖᓊᓐᓎᒽᓛᓊᓗᓜᓙᒬᓘᓕᓘᓛᒕᒉᒓᒗᒪᓗᓝᓒᒪᓕᓒᓊᓜᓒᓗᓐᒕᒉᒓᒗᒯᓘᓗᓝᒬᓘᓕᓘᓛ");
      chart.Serializer.NonSerializableContent = StringDecoder.Decode("ᒬᓑᓊᓛᓝᒗᓀᓒᓍᓝᓑᒕᒉᒬᓑᓊᓛᓝᒗᒱᓎᓒᓐᓑᓝᒕᒉᒬᓑᓊᓛᓝᒗᒼᓒᓣᓎᒕᒉᒬᓑᓊᓛᓝᒗᒾᒲᒕᒉᒬᓑᓊᓛᓝᒾᒲᒗᒓᒕᒉᒭᓊᓝᓊᒹᓘᓒᓗᓝᒗᒓᒕᒉᒓᒗᒾᓗᓞᓜᓎᓍᒬᓘᓕᓘᓛᒕᒉᒓᒗᒼᓔᓒᓗᒼᓝᓢᓕᓎᒓᒕᒉᒓᒗᒯᓛᓊᓖᓎᒓᒕᒉᒓᒗᒹᓊᓐᓎᒬᓘᓕᓘᓛᒓᒕᒉᒓᒗᒵᓎᓐᓎᓗᓍᓜᒕᒉᒓᒗᒬᓞᓜᓝᓘᓖᒲᓝᓎᓖᓜᒕᒉᒵᓎᓐᓎᓗᓍᒲᓝᓎᓖᒗᒷᓊᓖᓎᒕᒉᒵᓎᓐᓎᓗᓍᒲᓝᓎᓖᒗᒬᓘᓕᓘᓛᒕᒉᒵᓎᓐᓎᓗᓍᒲᓝᓎᓖᒗᒫᓊᓌᓔᒓᒕᒉᒵᓎᓐᓎᓗᓍᒲᓝᓎᓖᒗᒫᓘᓛᓍᓎᓛᒓᒕᒉᒵᓎᓐᓎᓗᓍᒲᓝᓎᓖᒗᒵᓒᓗᓎᒓᒕᒉᒵᓎᓐᓎᓗᓍᒲᓝᓎᓖᒗᒯᓘᓗᓝᒓᒕᒉᒵᓎᓐᓎᓗᓍᒲᓝᓎᓖᒗᒼᓑᓊᓍᓘᓠᒓᒕᒉᒵᓎᓐᓎᓗᓍᒲᓝᓎᓖᒗᒶᓊᓛᓔᓎᓛᒬᓘᓕᓘᓛᒕᒉᒵᓎᓐᓎᓗᓍᒲᓝᓎᓖᒗᒶᓊᓛᓔᓎᓛᒫᓘᓛᓍᓎᓛᒬᓘᓕᓘᓛᒕᒉᒵᓎᓐᓎᓗᓍᒲᓝᓎᓖᒗᒶᓊᓛᓔᓎᓛᒲᓖᓊᓐᓎᒕᒉᒵᓎᓐᓎᓗᓍᒲᓝᓎᓖᒗᒶᓊᓛᓔᓎᓛᒲᓖᓊᓐᓎᒽᓛᓊᓗᓜᓙᒬᓘᓕᓘᓛᒕᒉᒵᓎᓐᓎᓗᓍᒲᓝᓎᓖᒗᒯᓘᓗᓝᒬᓘᓕᓘᓛ");
      chart.Serializer.Reset();
      // Both lists are cleared after the Reset so that later serializer operations are not limited
      // by them.
      chart.Serializer.SerializableContent = StringDecoder.Decode("");
      chart.Serializer.NonSerializableContent = StringDecoder.Decode("");
    }
  }
}
