/*
 * Registers a user-defined command whose interface type is always Mixed.
 */
namespace Dundas.Charting.WebControl.Commands
{
	// user defined command 
	internal class CommandUserDefined : CommandExecutor
	{
		internal CommandUserDefined() : base(ChartCommandType.UserDefined)
		{ }
		protected internal override CommandInterfaceType GetCommandIType()
		{
			return CommandInterfaceType.Mixed;
		}
	}

}
