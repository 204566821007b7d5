using System;
using System.Windows.Forms;
using System.Collections;
using System.IO;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Security;
using ChartCommands;

namespace Dundas.Charting.WebControl.Commands
{
	/// <summary>
	/// CommandRegistry class does registration of commands.
	/// </summary>
	class CommandRegistry
	{
		/// <summary>
		/// Internal type that should be shown in context menue
		/// </summary>
		internal static ChartCommandType[] DefaultCommands = new ChartCommandType[]
			{
				ChartCommandType.LoadGroup, 
				ChartCommandType.SaveGroup, 
				ChartCommandType.Copy,
				ChartCommandType.Paste,
				ChartCommandType.Print, 
				ChartCommandType.PrintPreview, 
				ChartCommandType.Toggle3DGroup, 
				ChartCommandType.Rotate3DGroup, 
				ChartCommandType.Modify3DPerspectiveGroup, 
				ChartCommandType.Modify3DPointDepthGroup, 
				ChartCommandType.Modify3DPointGapGroup, 
				ChartCommandType.ToggleLegend, 
				ChartCommandType.ToggleDataLabels, 
				ChartCommandType.SelectChartGroup, 
				ChartCommandType.SelectPaletteGroup, 
				ChartCommandType.AddAnnotationGroup,
				ChartCommandType.Delete, 
				ChartCommandType.Properties,
				ChartCommandType.BringToFront,
				ChartCommandType.SendToBack,
				ChartCommandType.ToggleMajorGridLines, 
				ChartCommandType.ToggleMinorGridLines, 
				ChartCommandType.ToggleInterlacedAxes, 
				ChartCommandType.ToggleReverseAxes, 
				ChartCommandType.FinancialIndicatorsGroup,
				ChartCommandType.Separator,
				ChartCommandType.Spacer	
			};
		
		/// <summary>
		/// Array of registered commands
		/// </summary>
		static private ArrayList registry = null;

		/// <summary>
		/// Static constructor.
		/// </summary>
		static CommandRegistry()
		{
			// Create registry
			registry = new ArrayList();
			
			// Register all comamnds
			RegisterCommands();
		}

		/// <summary>
		/// Returns the command registered for the specified type.
		/// </summary>
		static internal CommandExecutor GetCommand(ChartCommandType type)
		{
			// Registry slots are indexed by the numeric enum value minus 1000, so a command type
			// of 1000 maps to slot 0 and 1027 to slot 27.
			int idx = (int)type - 1000;
			// A type below 1000 gives a negative index, which passes the Count test and makes the
			// ArrayList indexer throw ArgumentOutOfRangeException rather than the message below.
			if(idx < registry.Count && registry[idx] != null)
			{
				return (CommandExecutor)registry[idx];
			}
			else
			{
				// Unregistered types fail here instead of returning null, so callers that test the
				// result for null never see a null.
				throw (new ArgumentException(ChartUI.GetFormattedString("NotSupportedCommand", ((ChartCommandType)type).ToString())));
			}
		}

		/// <summary>
		/// Returns all registered commands.
		/// </summary>
		/// <returns>Array of registered commands.</returns>
		static internal CommandExecutor[] GetCommands()
		{
			ArrayList cmds = new ArrayList();
			// Gaps left by Register padding hold null and are skipped, so the result lists only
			// real commands in slot order.
			foreach(CommandExecutor commandExecutor in registry)
			{
				if(commandExecutor != null)
				{
					cmds.Add(commandExecutor);
				}
			}
			return (CommandExecutor[])cmds.ToArray(typeof(CommandExecutor));
		}

		/// <summary>
		/// Registers single command.
		/// </summary>
		/// <param name="cmd">Single command that should be registered.</param>
		static private void Register(CommandExecutor cmd)
		{
			// Uses the same minus-1000 mapping as GetCommand; both must change together.
			int idx = (int)cmd.Type - 1000;
			if(registry.Count - 1 < idx)
			{
				// Starting at Count - 1 pads one slot more than strictly needed; with Count 0 and
				// idx 2 it adds three nulls, and the extra slot later stays null or is filled by a
				// later type.
				for(int cnt = registry.Count - 1; cnt < idx; cnt++)
				{
					registry.Add(null);
				}
			}
			// A second command with the same type overwrites the first, so the last registration
			// wins.
			registry[idx] = cmd;
		}

		/// <summary>
		/// Registers all commands before they are used
		/// </summary>
		static private void RegisterCommands()
		{
			// Register special commands
			Register(new CommandSeparator());
			Register(new CommandSpacer());
			Register(new CommandUserDefined());
			
			// File manipulation staf
			Register(new CommandCopy());
			Register(new CommandPaste());
			Register(new CommandLoad(ChartCommandType.LoadGroup));
			Register(new CommandLoad(ChartCommandType.LoadAll));
			Register(new CommandLoad(ChartCommandType.LoadAppearance));
			Register(new CommandLoad(ChartCommandType.ResetAppearance));
			Register(new CommandSave(ChartCommandType.SaveGroup));
			Register(new CommandSave(ChartCommandType.SaveImage));
			Register(new CommandSave(ChartCommandType.SaveAppearance));
			Register(new CommandSave(ChartCommandType.SaveAll));
			Register(new CommandDelete());
			Register(new CommandPrint());
			Register(new CommandPrintPreview());

			// 3D manipulation
			Register(new CommandToggle3D(ChartCommandType.Toggle3DGroup));
			Register(new CommandToggle3D(ChartCommandType.Toggle3D));
			Register(new CommandToggle3D(ChartCommandType.Toggle3DClustered));
			Register(new CommandToggle3D(ChartCommandType.Toggle3DRightAngle));
			Register(new CommandPropertySheets());
			Register(new CommandModify3D(ChartCommandType.Rotate3DGroup));
			Register(new CommandModify3D(ChartCommandType.RotateUp));
			Register(new CommandModify3D(ChartCommandType.RotateDown));
			Register(new CommandModify3D(ChartCommandType.RotateLeft));
			Register(new CommandModify3D(ChartCommandType.RotateRight));
			Register(new CommandModify3D(ChartCommandType.Modify3DPerspectiveGroup));
			Register(new CommandModify3D(ChartCommandType.Modify3DPerspectiveDec));
			Register(new CommandModify3D(ChartCommandType.Modify3DPerspectiveInc));
			Register(new CommandModify3D(ChartCommandType.Modify3DPointDepthGroup));
			Register(new CommandModify3D(ChartCommandType.Modify3DPointDepthDec));
			Register(new CommandModify3D(ChartCommandType.Modify3DPointDepthInc));
			Register(new CommandModify3D(ChartCommandType.Modify3DPointGapGroup));
			Register(new CommandModify3D(ChartCommandType.Modify3DPointGapDec));
			Register(new CommandModify3D(ChartCommandType.Modify3DPointGapInc));
						
			// Legend commands
			Register(new CommandToggleLegend());
			
			// Data Labels commands
			Register(new CommandToggleDataLabels());

			// Annotation Front/Back
			Register(new CommandAnnotationFrontBack(ChartCommandType.BringToFront));
			Register(new CommandAnnotationFrontBack(ChartCommandType.SendToBack));
			
			// Axes
			Register(new CommandAxes(ChartCommandType.ToggleMajorGridLines));
			Register(new CommandAxes(ChartCommandType.ToggleMinorGridLines));
			Register(new CommandAxes(ChartCommandType.ToggleInterlacedAxes));
			Register(new CommandAxes(ChartCommandType.ToggleReverseAxes));

			// Chart selection command
			Register(new CommandSelectChart(ChartCommandType.SelectChartGroup));
			// Every enum name that starts with "SelectChart", other than the bare "SelectChart",
			// gets its own selector command, so new chart types need only an enum member.
			string[] cmdNames = Enum.GetNames(typeof(ChartCommandType));
			foreach(string name in cmdNames)
			{
				// The group member "SelectChartGroup" also matches this prefix and is registered
				// again here, replacing the instance added just above.
				if(name.StartsWith("SelectChart") && name.CompareTo("SelectChart") != 0)
				{
					Register(new CommandSelectChart((ChartCommandType)Enum.Parse(typeof(ChartCommandType), name)));
				}
			}
			// Palette selection command
			Register(new CommandSelectPalette(ChartCommandType.SelectPaletteGroup));
			cmdNames = Enum.GetNames(typeof(ChartCommandType));
			foreach(string name in cmdNames)
			{
				// The same prefix rule applies to palettes; "SelectPaletteGroup" is re-registered
				// by this loop as well.
				if(name.StartsWith("SelectPalette") && name.CompareTo("SelectPalette") != 0)
				{
					Register(new CommandSelectPalette((ChartCommandType)Enum.Parse(typeof(ChartCommandType), name)));
				}
			}
			
			// Insert annotation commands
			cmdNames = Enum.GetNames(typeof(ChartCommandType));
			foreach(string name in cmdNames)
			{
				// Any enum name ending in "Annotation" or "AnnotationGroup" becomes an annotation
				// command, including the group entry listed in DefaultCommands.
				if(name.EndsWith("Annotation") || name.EndsWith("AnnotationGroup"))
				{
					Register(new CommandAnnotation((ChartCommandType)Enum.Parse(typeof(ChartCommandType), name)));
				}
			}
	
			
		
			// Financial indicators commands
			Register(new CommandFinancialIndicators(ChartCommandType.FinancialIndicatorsGroup));
			Register(new CommandFinancialIndicators(ChartCommandType.MovingAverage));
			Register(new CommandFinancialIndicators(ChartCommandType.ExponentialMovingAverage));
			Register(new CommandFinancialIndicators(ChartCommandType.TriangularMovingAverage));
			Register(new CommandFinancialIndicators(ChartCommandType.WeightedMovingAverage));
			Register(new CommandFinancialIndicators(ChartCommandType.Forecasting));
			Register(new CommandFinancialIndicators(ChartCommandType.TypicalPrice));
			Register(new CommandFinancialIndicators(ChartCommandType.MedianPrice));
			Register(new CommandFinancialIndicators(ChartCommandType.WeightedClose));
			Register(new CommandFinancialIndicators(ChartCommandType.Envelopes));
			Register(new CommandFinancialIndicators(ChartCommandType.BollingerBands));
			Register(new CommandErrorBarFinancialIndicator());
		}

		/// <summary>
		/// Checks permission
		/// </summary>
		/// <param name="codeAccessPermision">Permission to check.</param>
		/// <returns>True if permission was granted.</returns>
		static internal bool IsAllowed(System.Security.CodeAccessPermission codeAccessPermision)
		{
			bool permitted = false;
			try
			{
				// try to put a demand for the permission
				// If it doesn't throw an exception, permission was granted
				try
				{
					// assert the permission to avoid probing an assembly in stack walk after this call
					codeAccessPermision.Assert();
					permitted = true;
				}
				catch
				{}

				// If Demand throws, the catch below returns false; if it does not, the permission
				// is granted.
				InvokeDemand(codeAccessPermision);

				// if no exceptions occured permissin is granted				
				return true;	
			}
			catch
			{
				// exception means permission was not granted
				return false;
			}
			finally
			{
				// Revert permission assertion
				if(permitted)
				{
					// RevertAssert runs only when Assert succeeded, since reverting with no active
					// assert would throw.
					System.Security.CodeAccessPermission.RevertAssert();
				}
			}
		}//IsAllowed
		
		/// <summary>
		/// Invokes Demand method of code igven permission.
		/// </summary>
		/// <param name="codeAccessPermision">Permission to check.</param>
		static private void InvokeDemand(System.Security.CodeAccessPermission codeAccessPermision)
		{
			// Kept as a separate method so the Demand is made from its own stack frame below the
			// assert in IsAllowed.
			codeAccessPermision.Demand();
		}
	}//CommandRegistry
}
