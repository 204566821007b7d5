using Dundas.Charting.WebControl;
using System.Collections;

namespace ChartCommands
{
  /// <summary>
  /// Moves the first selected series or annotation to the front or back of the drawing order.
  /// </summary>
  internal class ZOrderCommand : ChartCommand
  {
    internal ZOrderCommand(ChartCommandType type) : base(type)
    {
    }
    protected internal override ContextElementType GetSupportedElements()
    {
      return ContextElementType.Series | ContextElementType.Annotation;
    }
    internal override bool IsSupportState()
    {
      return true;
    }
    internal override bool GetEnableState(Command cmd, object context, string parameters)
    {
      // Disabled when there is neither a context object nor parameters to locate a target.
      if (context == null && parameters == string.Empty)
      {
        return false;
      }
      System.Collections.ArrayList elements = this.CollectTargets(cmd, context, parameters, GetSupportedElements());
      if (elements.Count > 0)
      {
        ContextElement element = (ContextElement)elements[0];
        if (element.Series != null)
        {
          ChartArea area = cmd.ChartUI.GetChart().ChartAreas[element.Series.ChartArea];
          // With a single series in the area, front or back has no meaning.
          if (area.GetSeriesNames().Count > 1)
          {
            if (cmd.CommandType == ChartCommandType.BringToFront)
            {
              // Front is enabled only when the series is not already last, back only when it is
              // not already first, within its own chart area.
              return area.GetSeriesNames().IndexOf(element.Series.Name) < area.GetSeriesNames().Count - 1;
            }
            if (cmd.CommandType == ChartCommandType.SendToBack)
            {
              return area.GetSeriesNames().IndexOf(element.Series.Name) > 0;
            }
          }
        }
        else if (element.Annotation != null)
        {
          // Annotations are enabled whenever more than one exists, whatever their current
          // position.
          return cmd.ChartUI.GetChart().Annotations.Count > 1;
        }
      }
      return false;
    }
    internal override CommandResult Execute(Command cmd, object selectedObject, string parameters)
    {
      if (cmd.ChartUI == null)
      {
        return new CommandResult(false, ChartUI.GetLocalizedString(StringDecoder.Decode("ᒬᓘᓖᓖᓊᓗᓍᒬᓑᓊᓛᓝᒷᓘᓝᒲᓗᓒᓝᓒᓊᓕᓒᓣᓎᓍ")));
      }
      Chart chart = cmd.ChartUI.GetChart();
      System.Collections.ArrayList elements = this.CollectTargets(cmd, selectedObject, parameters, GetSupportedElements());
      ContextElement element = null;
      if (elements.Count > 0)
      {
        element = (ContextElement)elements[0];
      }
      else
      {
        return new CommandResult();
      }
      if (element.Annotation != null)
      {
        if (CommandType == ChartCommandType.BringToFront)
        {
          element.Annotation.BringToFront();
        }
        else
        {
          element.Annotation.SendToBack();
        }
      }
      else if (element.Series != null)
      {
        // Order is changed in the chart's whole series collection by removing and re-adding the
        // series; position at the end counts as front.
        int index = chart.Series.IndexOf(element.Series);
        if (CommandType == ChartCommandType.BringToFront && index < chart.Series.Count - 1)
        {
          chart.Series.RemoveAt(index);
          chart.Series.Add(element.Series);
        }
        else if (CommandType == ChartCommandType.SendToBack && index > 0)
        {
          chart.Series.RemoveAt(index);
          chart.Series.Insert(0, element.Series);
        }
      }
      return new CommandResult();
    }
  }
}
