using Dundas.Charting.WebControl;

namespace ChartCommands
{
  /// <summary>
  /// Deletes the selected series, titles, annotations or legends.
  /// </summary>
  internal class DeleteCommand : ChartCommand
  {
    internal DeleteCommand() : base(ChartCommandType.Delete)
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
        // Collects every element type, so unsupported ones are seen and disable the command.
        System.Collections.ArrayList elements = this.CollectTargets(cmd, context, parameters, ContextElementType.None);
        Chart chart = cmd.ChartUI.GetChart();
        enabled = elements.Count > 0;
        foreach (ContextElement element in elements)
        {
          switch (element.ElementType)
          {
            case ContextElementType.Series:
              // The last remaining series and the chart's main legend can never be deleted.
              enabled = enabled && chart.Series.Count > 1;
              break;
            case ContextElementType.Legend:
              enabled = enabled && !((object)element.Legend == (object)chart.Legend);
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
        return new CommandResult(false, ChartUI.GetLocalizedString(StringDecoder.Decode("ᒬᓘᓖᓖᓊᓗᓍᒬᓑᓊᓛᓝᒷᓘᓝᒲᓗᓒᓝᓒᓊᓕᓒᓣᓎᓍ")));
      }
      Chart chart = cmd.ChartUI.GetChart();
      System.Collections.ArrayList elements = this.CollectTargets(cmd, selectedObject, parameters, ContextElementType.None);
      // Elements removed before an undeletable one remain removed; the loop returns a failure
      // result at the first element that cannot go.
      foreach (ContextElement element in elements)
      {
        if (element.IsOfType(GetSupportedElements()))
        {
          if (element.Annotation != null)
          {
            chart.Annotations.Remove(element.Annotation);
            continue;
          }
          else if (element.Series != null && chart.Series.Count > 1)
          {
            chart.Series.Remove(element.Series);
            continue;
          }
          else if (element.Legend != null && (object)element.Legend != (object)chart.Legend)
          {
            chart.Legends.Remove(element.Legend);
            continue;
          }
          else if (element.Title != null && chart.Titles.Count > 0)
          {
            ((System.Collections.IList)chart.Titles).Remove(element.Title);
            continue;
          }
        }
        return new CommandResult(false, StringDecoder.Decode("ᒽᓑᓎᒉᓘᓋᓓᓎᓌᓝᒉᓌᓊᓗᓗᓘᓝᒉᓋᓎᒉᓍᓎᓕᓎᓝᓎᓍ"));
      }
      return new CommandResult();
    }
  }
}
