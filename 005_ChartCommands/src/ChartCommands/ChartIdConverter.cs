/*
 * Builds the drop-down of chart identifiers: site names of design-time components whose type name
 * matches the chart type name, then one fixed entry. Only listed values may be chosen.
 */
namespace ChartCommands
{
    using System;
    using System.Collections;
    using System.ComponentModel;

    internal class ChartIdConverter : StringConverter
    {
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            bool flag;
            IContainer container;
            ArrayList arrayList = new ArrayList();
            String @string = Dundas.Charting.WebControl.Ajax.ChartToolbarDesigner.GetChartTypeName();
            // Without a context or container, flag stays false and the list holds only the fixed
            // entry.
            if (context == null)
            {
                flag = false;
            }
            else
            {
                flag = context.Container != null;
            }
            if (flag)
            {
                container = context.Container;
                foreach (IComponent component in container.Components)
                {
                    // Compares the short type name only, so any type with that name in another
                    // namespace also matches.
                    if (component.GetType().Name.Equals(@string))
                    {
                        // Components without a site have no name to list, so they are skipped.
                        if (component.Site != null)
                        {
                            arrayList.Add(component.Site.Name);
                        }
                    }
                }
            }
            // Added after the matched names, so it always appears, even with no container.
            arrayList.Add(StringDecoder.Decode("\u14b7\u14d8\u14dd\u14bc\u14ce\u14dd"));
            TypeConverter.StandardValuesCollection standardValue = new TypeConverter.StandardValuesCollection(arrayList);
            return standardValue;
        }
    }
}
