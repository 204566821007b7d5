/*
 * Defines the user-defined command, created with ChartCommandType.UserDefined and reporting the
 * Mixed command interface type.
 */
using Dundas.Charting.WebControl;
namespace ChartCommands
{
    internal class UserDefinedCommand : ChartCommand
    {
        internal UserDefinedCommand() : base(ChartCommandType.UserDefined)
        {
        }

        protected internal override CommandInterfaceType GetCommandIType()
        {
            return CommandInterfaceType.Mixed;
        }
    }
}
