/*
 * Moves a selected annotation or series to the front or back of the drawing order. GetEnableState
 * and Execute use the first element of CreateMergeContext, filtered to series and annotations.
 * Annotations use their own BringToFront and SendToBack, while a series is moved by reordering the
 * chart's Series collection.
 */
using Dundas.Charting.WebControl;
using Dundas.Charting.WebControl.Commands;
using System.Collections;

namespace ChartCommands
{
  internal class CommandAnnotationFrontBack : CommandExecutor
  {
    internal CommandAnnotationFrontBack(ChartCommandType type) : base(type)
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
      // With no context object and empty parameters there is nothing selected, so the command is
      // disabled before the context is built.
      if (context == null && parameters == string.Empty)
      {
        return false;
      }
      System.Collections.ArrayList elements = this.CreateMergeContext(cmd, context, parameters, GetSupportedElements());
      if (elements.Count > 0)
      {
        ObjectInfo element = (ObjectInfo)elements[0];
        if (element.HitSeries != null)
        {
          // Uses the series order of the series' own chart area. BringToFront is enabled unless
          // the series is last there, SendToBack unless it is first, and a series that is alone in
          // its area disables both.
          ChartArea area = cmd.ChartUI.ChartObj.ChartAreas[element.HitSeries.ChartArea];
          if (area.GetSeriesNames().Count > 1)
          {
            if (cmd.CommandType == ChartCommandType.BringToFront)
            {
              return area.GetSeriesNames().IndexOf(element.HitSeries.Name) < area.GetSeriesNames().Count - 1;
            }
            if (cmd.CommandType == ChartCommandType.SendToBack)
            {
              return area.GetSeriesNames().IndexOf(element.HitSeries.Name) > 0;
            }
          }
        }
        else if (element.HitAnnotation != null)
        {
          // For an annotation, both directions are enabled whenever the chart holds more than one
          // annotation.
          return cmd.ChartUI.ChartObj.Annotations.Count > 1;
        }
      }
      return false;
    }
    internal override CommandResult Execute(Command cmd, object selectedObject, string parameters)
    {
      if (cmd.ChartUI == null)
      {
        return new CommandResult(false, ChartUI.GetFormattedString(StringDecoder.Decode("ᒬᓘᓖᓖᓊᓗᓍᒬᓑᓊᓛᓝᒷᓘᓝᒲᓗᓒᓝᓒᓊᓕᓒᓣᓎᓍ")));
      }
      Chart chart = cmd.ChartUI.ChartObj;
      System.Collections.ArrayList elements = this.CreateMergeContext(cmd, selectedObject, parameters, GetSupportedElements());
      ObjectInfo element = null;
      if (elements.Count > 0)
      {
        element = (ObjectInfo)elements[0];
      }
      else
      {
        // An empty selection is reported as success, with nothing changed.
        return new CommandResult();
      }
      if (element.HitAnnotation != null)
      {
        if (type == ChartCommandType.BringToFront)
        {
          element.HitAnnotation.BringToFront();
        }
        else
        {
          element.HitAnnotation.SendToBack();
        }
      }
      else if (element.HitSeries != null)
      {
        // Reorders within the chart's whole Series collection. With three series and the hit one
        // at index 1, BringToFront removes it and appends it at index 2, while SendToBack removes
        // it and inserts it at index 0. Nothing changes when the series is already last or first.
        int index = chart.Series.IndexOf(element.HitSeries);
        if (type == ChartCommandType.BringToFront && index < chart.Series.Count - 1)
        {
          chart.Series.RemoveAt(index);
          chart.Series.Add(element.HitSeries);
        }
        else if (type == ChartCommandType.SendToBack && index > 0)
        {
          chart.Series.RemoveAt(index);
          chart.Series.Insert(0, element.HitSeries);
        }
      }
      return new CommandResult();
    }
  }
}
