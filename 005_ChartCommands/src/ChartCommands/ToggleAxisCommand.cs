using Dundas.Charting.WebControl;

namespace ChartCommands
{
  /// <summary>
  /// Toggles grid lines, reversal or interlacing on the axis of the first selected axis or axis
  /// label.
  /// </summary>
  internal class ToggleAxisCommand : ChartCommand
  {
    internal ToggleAxisCommand(ChartCommandType type) : base(type)
    {
    }
    protected internal override ContextElementType GetSupportedElements()
    {
      return ContextElementType.Axis | ContextElementType.AxisLabel;
    }
    internal override bool IsSupportState()
    {
      return true;
    }
    internal override bool GetEnableState(Command cmd, object context, string parameters)
    {
      System.Collections.ArrayList elements = this.CollectTargets(cmd, context, parameters, GetSupportedElements());
      ContextElement element = null;
      if (elements.Count > 0)
      {
        element = (ContextElement)elements[0];
      }
      return element != null && element.GetAxis() != null;
    }
    /// <summary>
    /// Reports the current on or off state of the property the command toggles, false when no axis
    /// is found.
    /// </summary>
    internal override bool GetToggleState(Command cmd, object context, string parameters)
    {
      System.Collections.ArrayList elements = this.CollectTargets(cmd, context, parameters, GetSupportedElements());
      ContextElement element = null;
      if (elements.Count > 0)
      {
        element = (ContextElement)elements[0];
      }
      if (element != null && element.GetAxis() != null)
      {
        Axis axis = element.GetAxis();
        switch (CommandType)
        {
          case ChartCommandType.ToggleMajorGridLines:
            return axis.MajorGrid.Enabled;
          case ChartCommandType.ToggleMinorGridLines:
            return axis.MinorGrid.Enabled;
          case ChartCommandType.ToggleReverseAxes:
            return axis.Reverse;
          case ChartCommandType.ToggleInterlacedAxes:
            return axis.Interlaced;
        }
      }
      return false;
    }
    internal override CommandResult Execute(Command cmd, object selectedObject, string parameters)
    {
      // The axis is changed only when the base execution succeeds.
      CommandResult result = base.Execute(cmd, selectedObject, parameters);
      if (result.IsSuccess())
      {
        System.Collections.ArrayList elements = this.CollectTargets(cmd, selectedObject, parameters, GetSupportedElements());
        ContextElement element = null;
        if (elements.Count > 0)
        {
          element = (ContextElement)elements[0];
        }
        Axis axis;
        // The element type is checked again because an element may yield an axis without being an
        // axis or axis label.
        if (element != null && element.GetAxis() != null && element.IsOfType(GetSupportedElements()))
        {
          axis = element.GetAxis();
          switch (CommandType)
          {
            case ChartCommandType.ToggleMajorGridLines:
              axis.MajorGrid.Enabled = !axis.MajorGrid.Enabled;
              break;
            case ChartCommandType.ToggleMinorGridLines:
              axis.MinorGrid.Enabled = !axis.MinorGrid.Enabled;
              break;
            case ChartCommandType.ToggleReverseAxes:
              axis.Reverse = !axis.Reverse;
              break;
            case ChartCommandType.ToggleInterlacedAxes:
              axis.Interlaced = !axis.Interlaced;
              break;
          }
        }
        else
        {
          // The failure message is formatted with the command text, so it names the command that
          // could not run.
          bool success = false;
          string messageKey = StringDecoder.Decode("ᒬᓘᓖᓖᓊᓗᓍᒲᓗᓌᓘᓛᓛᓎᓌᓝᒬᓘᓗᓝᓎᓡᓝ");
          object[] arguments = new object[1];
          arguments[0] = cmd.Text;
          result = new CommandResult(success, ChartUI.GetLocalizedString(messageKey, arguments));
        }
      }
      return result;
    }
  }
}
