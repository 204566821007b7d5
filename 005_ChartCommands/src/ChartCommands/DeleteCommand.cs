/*
 * Deletes the chart elements under the current selection (annotations, series, legends and titles)
 * and decides whether the Delete command is enabled. GetEnableState and Execute both take the
 * selection from CreateMergeContext and apply the same guards. At least one series must remain,
 * and the chart's default Legend object is never removed.
 */
using Dundas.Charting.WebControl;
using Dundas.Charting.WebControl.Commands;

namespace ChartCommands
{
  internal class CommandDelete : CommandExecutor
  {
    internal CommandDelete() : base(ChartCommandType.Delete)
    {
    }
    protected internal override ContextElementType GetSupportedElements()
    {
      return ContextElementType.Series | ContextElementType.Title | ContextElementType.Annotation | ContextElementType.Legend;
    }
    internal override bool IsSupportState()
    {
      return true;
    }
    internal override bool GetEnableState(Command cmd, object context, string parameters)
    {
      bool enabled = base.GetEnableState(cmd, context, parameters);
      if (enabled)
      {
        System.Collections.ArrayList elements = this.CreateMergeContext(cmd, context, parameters, ContextElementType.None);
        Chart chart = cmd.ChartUI.ChartObj;
        // Enabled only when the selection holds at least one element and every element passes its
        // own check; one failing element disables the whole command.
        enabled = elements.Count > 0;
        foreach (ObjectInfo element in elements)
        {
          switch (element.ElementType)
          {
            case ContextElementType.Series:
              enabled = enabled && chart.Series.Count > 1;
              break;
            case ContextElementType.Legend:
              enabled = enabled && !((object)element.HitLegend == (object)chart.Legend);
              break;
            case ContextElementType.Title:
              enabled = enabled && chart.Titles.Count > 0;
              break;
          }
        }
      }
      return enabled;
    }
    internal override CommandResult Execute(Command cmd, object selectedObject, string parameters)
    {
      if (cmd.ChartUI == null)
      {
        return new CommandResult(false, ChartUI.GetFormattedString(StringDecoder.Decode("ᒬᓘᓖᓖᓊᓗᓍᒬᓑᓊᓛᓝᒷᓘᓝᒲᓗᓒᓝᓒᓊᓕᓒᓣᓎᓍ")));
      }
      Chart chart = cmd.ChartUI.ChartObj;
      System.Collections.ArrayList elements = this.CreateMergeContext(cmd, selectedObject, parameters, ContextElementType.None);
      // Elements are handled in order, and each removal stays in place even when a later element
      // fails. For example, with both series of a two-series chart selected, the first is removed
      // (2 > 1). The second then fails the count check, and the method returns the failure below.
      foreach (ObjectInfo element in elements)
      {
        if (element.HasElementOf(GetSupportedElements()))
        {
          if (element.HitAnnotation != null)
          {
            chart.Annotations.Remove(element.HitAnnotation);
            continue;
          }
          else if (element.HitSeries != null && chart.Series.Count > 1)
          {
            chart.Series.Remove(element.HitSeries);
            continue;
          }
          else if (element.HitLegend != null && (object)element.HitLegend != (object)chart.Legend)
          {
            chart.Legends.Remove(element.HitLegend);
            continue;
          }
          else if (element.HitTitle != null && chart.Titles.Count > 0)
          {
            ((System.Collections.IList)chart.Titles).Remove(element.HitTitle);
            continue;
          }
        }
        // Reached when an element is not supported or fails every guard; the loop stops here.
        return new CommandResult(false, StringDecoder.Decode("ᒽᓑᓎᒉᓘᓋᓓᓎᓌᓝᒉᓌᓊᓗᓗᓘᓝᒉᓋᓎᒉᓍᓎᓕᓎᓝᓎᓍ"));
      }
      return new CommandResult();
    }
  }
}
