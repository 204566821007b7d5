/*
 * Toggles one axis setting on the axis under the selection: major grid, minor grid, reversed
 * direction or interlacing. The command shows the current value as its toggle state. All three
 * methods take the first element of CreateMergeContext, filtered to axes and axis labels, and use
 * its GetAxis2 result. The command type passed to the constructor selects which property is read
 * or flipped.
 */
using Dundas.Charting.WebControl;
using Dundas.Charting.WebControl.Commands;

namespace ChartCommands
{
  internal class CommandAxes : CommandExecutor
  {
    internal CommandAxes(ChartCommandType type) : base(type)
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
      // Enabled only when the first selected axis or axis-label element resolves to an axis
      // through GetAxis2.
      System.Collections.ArrayList elements = this.CreateMergeContext(cmd, context, parameters, GetSupportedElements());
      ObjectInfo element = null;
      if (elements.Count > 0)
      {
        element = (ObjectInfo)elements[0];
      }
      return element != null && element.GetAxis2() != null;
    }
    internal override bool GetToggleState(Command cmd, object context, string parameters)
    {
      System.Collections.ArrayList elements = this.CreateMergeContext(cmd, context, parameters, GetSupportedElements());
      ObjectInfo element = null;
      if (elements.Count > 0)
      {
        element = (ObjectInfo)elements[0];
      }
      if (element != null && element.GetAxis2() != null)
      {
        Axis axis = element.GetAxis2();
        // Command types other than these four fall through and report false.
        switch (type)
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
      // The base Execute runs first; if it fails, its result is returned unchanged and nothing is
      // toggled.
      CommandResult result = base.Execute(cmd, selectedObject, parameters);
      if (result.IsSuccess())
      {
        System.Collections.ArrayList elements = this.CreateMergeContext(cmd, selectedObject, parameters, GetSupportedElements());
        ObjectInfo element = null;
        if (elements.Count > 0)
        {
          element = (ObjectInfo)elements[0];
        }
        Axis axis;
        // Execute also requires HasElementOf on the supported elements, a check that
        // GetEnableState does not make.
        if (element != null && element.GetAxis2() != null && element.HasElementOf(GetSupportedElements()))
        {
          axis = element.GetAxis2();
          // Each case flips the current value, so running the command twice restores the axis.
          switch (type)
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
          // When no usable axis is found, the failure message is a formatted string filled with
          // the command's text.
          bool success = false;
          string messageKey = StringDecoder.Decode("ᒬᓘᓖᓖᓊᓗᓍᒲᓗᓌᓘᓛᓛᓎᓌᓝᒬᓘᓗᓝᓎᓡᓝ");
          object[] arguments = new object[1];
          arguments[0] = cmd.Text;
          result = new CommandResult(success, ChartUI.GetFormattedString(messageKey, arguments));
        }
      }
      return result;
    }
  }
}
