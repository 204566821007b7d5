/*
 * Implements three command executors that act on a chart through its ChartUI: one changes the 3D
 * view settings of chart areas, one toggles legend visibility, and one toggles ShowLabelAsValue on
 * series. All three pick their targets the same way. CreateMergeContext builds a list from the
 * given context and parameters, and when that list is empty GetChartElements supplies every
 * element of the requested kind. GetEnableState or GetToggleState reports one state across that
 * whole list, and Execute then changes each element in it. For the 3D executor, the group command
 * types report a Mixed interface and expose subcommands, and Execute turns the command type plus
 * optional parameters into a direction and step before handing off to one of four helpers.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing.Design;
using Dundas.Charting.WebControl;
using Dundas.Charting.WebControl.Commands;
using System.Windows.Forms;
using System.Data;

namespace ChartCommands
{
		// 3D Rotate Group
		internal class CommandModify3D:CommandExecutor
		{   
			/// <summary>
			/// Step directions shared by the 3D helpers: in rotation Left and Right move the Y
			/// angle and Up and Down move the X angle, while in Adjust3DValue Left and Up add the
			/// step and Right and Down subtract it.
			/// </summary>
			protected internal enum Directions
			{
				Left = 0,
				Right = 1,
				Up = 2,
				Down = 3
			}
			/// <summary>
			/// One class serves the four group types and each of their subcommands, and the methods
			/// below branch on the type passed in here.
			/// </summary>
			internal CommandModify3D ( Dundas.Charting.WebControl.ChartCommandType type ): base ( type )
            {
			}

            /// <summary>
            /// Only the four group types report Mixed; any other type, such as RotateLeft or
            /// Modify3DPointGapInc, falls through to Command.
            /// </summary>
            protected internal override CommandInterfaceType GetCommandIType()
            {
                switch (this.Type)
                {
                    case Dundas.Charting.WebControl.ChartCommandType.Rotate3DGroup:
                        return CommandInterfaceType.Mixed;
                    case Dundas.Charting.WebControl.ChartCommandType.Modify3DPerspectiveGroup:
                        return CommandInterfaceType.Mixed;
                    case Dundas.Charting.WebControl.ChartCommandType.Modify3DPointDepthGroup:
                        return CommandInterfaceType.Mixed;
                    case Dundas.Charting.WebControl.ChartCommandType.Modify3DPointGapGroup:
                        return CommandInterfaceType.Mixed;
                }
                return CommandInterfaceType.Command;
            }

            /// <summary>
            /// Each group returns its children in a fixed order, with decrease before increase for
            /// the value groups; types that are not groups defer to the base implementation.
            /// </summary>
            protected internal override ChartCommandType[] GetSubCommandTypes()
            {
                Dundas.Charting.WebControl.ChartCommandType commandType = this.Type;
                switch (commandType)
                {
                    case Dundas.Charting.WebControl.ChartCommandType.Rotate3DGroup:
                        {
                            return new ChartCommandType[4] {
                                ChartCommandType.RotateLeft,
                                ChartCommandType.RotateRight,
                                ChartCommandType.RotateUp,
                                ChartCommandType.RotateDown
                            };
                        }

                    case Dundas.Charting.WebControl.ChartCommandType.Modify3DPerspectiveGroup:
                        {
                            return new ChartCommandType[2] {
                                ChartCommandType.Modify3DPerspectiveDec,
                                ChartCommandType.Modify3DPerspectiveInc
                            };
                        }

                    case Dundas.Charting.WebControl.ChartCommandType.Modify3DPointDepthGroup:
                        {
                            return new ChartCommandType[2] {
                                ChartCommandType.Modify3DPointDepthDec,
                                ChartCommandType.Modify3DPointDepthInc
                            };
                        }

                    case Dundas.Charting.WebControl.ChartCommandType.Modify3DPointGapGroup:
                        {
                            return new ChartCommandType[2] {
                                ChartCommandType.Modify3DPointGapDec,
                                ChartCommandType.Modify3DPointGapInc
                            };
                        }
                }
                return base.GetSubCommandTypes();
            }

			internal override bool IsSupportState(){
				return true;
			}

            /// <summary>
            /// With no context and an empty parameters string, only the first chart area is
            /// checked. A null parameters string skips that shortcut and takes the merge path below
            /// instead.
            /// </summary>
            internal override bool GetEnableState(Command cmd, object context, string parameters)
            {
				Chart chart;
				if(context == null && parameters == string.Empty){
					chart = cmd.ChartUI.ChartObj;
					return (chart.ChartAreas.Count > 0 && chart.ChartAreas[0].Area3DStyle.Enable3D);
				}

				ArrayList selectedElements = this.CreateMergeContext(cmd, context, parameters,ContextElementType.ChartArea);
                _ = cmd.ChartUI.ChartObj;
				if(selectedElements.Count == 0){
					// Get elements from all ChartAreas from all Charts
					selectedElements = this.GetChartElements(cmd, ContextElementType.ChartArea, false);
				}
                
				// The command is enabled if it is enabled for all selected elements
				bool enabled = (selectedElements.Count > 0);
				// Starting from Count > 0 keeps an empty list disabled, and a single area without
				// Enable3D disables the command for the whole selection.
				foreach(ObjectInfo selectedElement in selectedElements){
					enabled = ( enabled && selectedElement.HitChartArea.Area3DStyle.Enable3D );
				}
				return enabled;

			}

            /// <summary>
            /// Returns a failed result with a formatted message when there is no ChartUI. Otherwise
            /// it collects the target areas, reads the step and direction from the parameters, and
            /// dispatches by command type.
            /// </summary>
            internal override CommandResult Execute(Command cmd, object selectedObject, string parameters)
            {
				if(cmd.ChartUI == null){
					return new CommandResult(false, Dundas.Charting.WebControl.ChartUI.GetFormattedString(StringDecoder.Decode("ᒬᓘᓖᓖᓊᓗᓍᒬᓑᓊᓛᓝᒷᓘᓝᒲᓗᓒᓝᓒᓊᓕᓒᓣᓎᓍ"), new object[0]));
				}

                _ = cmd.ChartUI.ChartObj;

				// Create list of selected chart areas
				ArrayList selectedChartAreas = new ArrayList();
				ArrayList selectedElements = this.CreateMergeContext(cmd, selectedObject, parameters, ContextElementType.ChartArea);
				if(selectedElements.Count == 0){
					// Get elements from all ChartAreas from all Charts
					selectedElements = this.GetChartElements(cmd, ContextElementType.ChartArea, false);
				}
				// Several selected elements can report the same HitChartArea, so each area is
				// added only once; otherwise a shared area would be adjusted once per element.
				// Elements with no area are skipped.
				foreach(ObjectInfo selectedElement in selectedElements){
					if( (selectedElement.HitChartArea != null ) && !selectedChartAreas.Contains(selectedElement.HitChartArea) ){
						selectedChartAreas.Add( selectedElement.HitChartArea );
					}
				}
				
				System.Collections.Specialized.StringDictionary parameterTable = CommandExecutor.ParseParams(parameters);

				// Retrieve angle adjustment value
				int adjustAngleBy = 5;
				// A step value that fails to parse silently keeps the default of 5. A negative
				// value reverses the effect, because the helpers add or subtract the step as it
				// is.
				if(parameterTable.ContainsKey(StringDecoder.Decode("ᓜᓝᓎᓙ"))){
					try{adjustAngleBy = int.Parse(parameterTable[StringDecoder.Decode("ᓜᓝᓎᓙ")]);}catch{}
				}

				// Retrieve default direction based on the given command type
				Directions direction = Directions.Right;
				// Dec types map to Down and Inc types to Up, so Adjust3DValue subtracts or adds
				// the step. Group types match no case and keep Right, which also subtracts, so
				// Modify3DPerspectiveGroup acts like Modify3DPerspectiveDec unless a direction
				// parameter is given.
				switch( type ){
					case ChartCommandType.RotateDown:
					case ChartCommandType.Modify3DPointGapDec:
					case ChartCommandType.Modify3DPointDepthDec:
					case ChartCommandType.Modify3DPerspectiveDec:
						direction = Directions.Down;
						break;
					case ChartCommandType.RotateUp:
					case ChartCommandType.Modify3DPointGapInc:
					case ChartCommandType.Modify3DPointDepthInc:
					case ChartCommandType.Modify3DPerspectiveInc:
						direction = Directions.Up;
						break;
					case ChartCommandType.RotateLeft:
						direction = Directions.Left;
						break;
					case ChartCommandType.RotateRight:
						direction = Directions.Right;
						break;
				}
				
				// An explicit direction parameter overrides the default direction based on the command type
				if(parameterTable.ContainsKey(StringDecoder.Decode("ᓍᓒᓛᓎᓌᓝᓒᓘᓗ"))){
					// Only the first character after upper-casing and trimming matters, so "left",
					// "L" and "Lx" all give Left. An unrecognized first letter or an empty value
					// keeps the direction chosen from the command type.
					string direcString = parameterTable[StringDecoder.Decode("ᓍᓒᓛᓎᓌᓝᓒᓘᓗ")].ToUpper().Trim();
					if(direcString.Length > 0 ){
						switch(direcString[0]){
							case 'L': 
								direction = Directions.Left; 
								break;
							case 'R': 
								direction = Directions.Right; 
								break;
							case 'U': 
								direction = Directions.Up; 
								break;
							case 'D': 
								direction = Directions.Down; 
								break;
						}
					}
				}

				// Group types run the same helper as their subcommands, using the direction worked
				// out above. Any other type returns a default result and changes nothing.
				switch(type){
					case Dundas.Charting.WebControl.ChartCommandType.Rotate3DGroup:
					case Dundas.Charting.WebControl.ChartCommandType.RotateLeft:
					case Dundas.Charting.WebControl.ChartCommandType.RotateRight:
					case Dundas.Charting.WebControl.ChartCommandType.RotateUp:
					case Dundas.Charting.WebControl.ChartCommandType.RotateDown:
						return Execute3DRotate( selectedChartAreas, direction, adjustAngleBy);
					case Dundas.Charting.WebControl.ChartCommandType.Modify3DPerspectiveGroup:
					case Dundas.Charting.WebControl.ChartCommandType.Modify3DPerspectiveInc:
					case Dundas.Charting.WebControl.ChartCommandType.Modify3DPerspectiveDec:
						return Execute3DPerspectiveChange( selectedChartAreas, direction, adjustAngleBy);
					case Dundas.Charting.WebControl.ChartCommandType.Modify3DPointDepthGroup:
					case Dundas.Charting.WebControl.ChartCommandType.Modify3DPointDepthInc:
					case Dundas.Charting.WebControl.ChartCommandType.Modify3DPointDepthDec:
						return Execute3DPointDepthChange( selectedChartAreas, direction, adjustAngleBy);
					case Dundas.Charting.WebControl.ChartCommandType.Modify3DPointGapGroup:
					case Dundas.Charting.WebControl.ChartCommandType.Modify3DPointGapInc:
					case Dundas.Charting.WebControl.ChartCommandType.Modify3DPointGapDec:
						return Execute3DPointGapDepthChange( selectedChartAreas, direction, adjustAngleBy);
					default:
						return new CommandResult();
				}
			}

			/// <summary>
			/// Applies the step to each area's X or Y angle according to direction, then writes
			/// both angles back even when only one changed.
			/// </summary>
			private CommandResult Execute3DRotate( ArrayList chartAreaList, Directions direction, int adjustAngleBy){
				foreach( Dundas.Charting.WebControl.ChartArea chartArea in chartAreaList){
					int xAngle  = chartArea.Area3DStyle.XAngle;
					int yAngle =  chartArea.Area3DStyle.YAngle;
					switch(direction){
						case Directions.Left:
							yAngle += adjustAngleBy;
							break;
						case Directions.Right:
							yAngle -= adjustAngleBy;
							break;
						case Directions.Up:
							xAngle += adjustAngleBy;
							break;
						case Directions.Down:
							xAngle -= adjustAngleBy;
							break;
					}

					// Passing a Y limit jumps to the opposite end rather than stopping at it. For
					// example, YAngle 178 turned Left by 5 gives 183, which becomes -180, and
					// YAngle -178 turned Right by 5 gives -183, which becomes 180.
					if(yAngle < -180 || yAngle > 180){yAngle = (direction == Directions.Left) ? -180 : 180;}
					// The X angle behaves the same way within -90 to 90: XAngle 88 moved Up by 5
					// gives 93, which becomes -90.
					if(xAngle < -90 || xAngle > 90){xAngle = (direction == Directions.Up) ? -90 : 90;}
					chartArea.Area3DStyle.XAngle = xAngle;
					chartArea.Area3DStyle.YAngle = yAngle;
				}
				return new CommandResult();
			}

			/// <summary>
			/// No range is checked here, so callers must validate the result; for example,
			/// Perspective 30 with Down and step 5 gives 25.
			/// </summary>
			private int Adjust3DValue(int value, Directions direction, int angleBy){
				int result = value;
				switch(direction){
					case Directions.Left:
						result += angleBy;
						break;
					case Directions.Right:
						result -= angleBy;
						break;
					case Directions.Up:
						result += angleBy;
						break;
					case Directions.Down:
						result -= angleBy;
						break;
				}
				
				return result;
			}

			/// <summary>
			/// Perspective must stay within 0 to 100 inclusive.
			/// </summary>
			private CommandResult Execute3DPerspectiveChange(ArrayList chartAreaList, Directions direction, int adjustAngleBy){
				foreach( Dundas.Charting.WebControl.ChartArea chartArea in chartAreaList){
					int newValue = Adjust3DValue( chartArea.Area3DStyle.Perspective, direction, adjustAngleBy );
					// An out-of-range result returns at once, so areas earlier in the list keep
					// their new value and later ones are left untouched. For example, Perspective
					// 98 with Inc by 5 gives 103, which stops the loop without changing that area.
					if( newValue < 0 || newValue > 100){return new CommandResult();}
					chartArea.Area3DStyle.Perspective = newValue;
				}
				return new CommandResult();
			}

			/// <summary>
			/// PointGapDepth must stay within 0 to 1000, and an out-of-range result ends the loop
			/// early in the same way as the perspective helper.
			/// </summary>
			private CommandResult Execute3DPointGapDepthChange(ArrayList chartAreaList, Directions direction, int adjustAngleBy){
				foreach( Dundas.Charting.WebControl.ChartArea chartArea in chartAreaList){
					int newValue = Adjust3DValue( chartArea.Area3DStyle.PointGapDepth, direction, adjustAngleBy );
					if( newValue < 0 || newValue > 1000 ){return new CommandResult();}
					chartArea.Area3DStyle.PointGapDepth = newValue;
				}
				return new CommandResult();
			}

			/// <summary>
			/// PointDepth uses the same 0 to 1000 range and the same early return on the first
			/// out-of-range area.
			/// </summary>
			private CommandResult Execute3DPointDepthChange(ArrayList chartAreaList, Directions direction, int adjustAngleBy){
				foreach( Dundas.Charting.WebControl.ChartArea chartArea in chartAreaList){
					int newValue = Adjust3DValue( chartArea.Area3DStyle.PointDepth, direction, adjustAngleBy );
					if( newValue < 0 || newValue > 1000){return new CommandResult();}
					chartArea.Area3DStyle.PointDepth = newValue;
				}
				return new CommandResult();
			}
		}
		
		// Toggle Legend Group
		internal class CommandToggleLegend:CommandExecutor
		{
			/// <summary>
			/// Bound to the ToggleLegend command type only.
			/// </summary>
			internal CommandToggleLegend ( ): base( Dundas.Charting.WebControl.ChartCommandType.ToggleLegend )
            {
			}
			internal override bool IsSupportState(){
				return true;
			}
            /// <summary>
            /// True only when at least one legend is found and every one of them is enabled;
            /// finding no legends gives false.
            /// </summary>
            internal override bool GetToggleState(Command cmd, object context, string parameters)
            {
				
				// Create list of selected legends (default if needed)
				bool enabled = false;
				ArrayList selectedElements = this.CreateMergeContext(cmd, context, parameters, ContextElementType.Legend);
				if(selectedElements.Count == 0){
					selectedElements = this.GetChartElements(cmd, ContextElementType.Legend, false);
				}
				enabled = (selectedElements.Count > 0);
				
				foreach(ObjectInfo selectedElement in selectedElements){
					enabled = enabled && selectedElement.HitLegend.Enabled;
				}
				
				return enabled;
			}
            /// <summary>
            /// Each legend is flipped on its own rather than all being set to one value, so mixed
            /// states stay mixed. With one legend on and one off, Execute turns the first off and
            /// the second on, and GetToggleState reports false both before and after.
            /// </summary>
            internal override CommandResult Execute(Command cmd, object selectedObject, string parameters)
            {
				if(cmd.ChartUI == null){
					return new CommandResult(false, Dundas.Charting.WebControl.ChartUI.GetFormattedString(StringDecoder.Decode("ᒬᓘᓖᓖᓊᓗᓍᒬᓑᓊᓛᓝᒷᓘᓝᒲᓗᓒᓝᓒᓊᓕᓒᓣᓎᓍ"), new object[0]));
				}
                _ = cmd.ChartUI.ChartObj;

				// Create list of selected legends (default if needed)
				ArrayList selectedElements = this.CreateMergeContext(cmd, selectedObject, parameters, ContextElementType.Legend);
				if(selectedElements.Count == 0){
					selectedElements = this.GetChartElements(cmd, ContextElementType.Legend, false);
				}

				foreach( ObjectInfo selectedElement in selectedElements ){
					selectedElement.HitLegend.Enabled = !selectedElement.HitLegend.Enabled;
				}

				return new CommandResult();
				
			}
		}

		// Toggle Data Labels Group
		internal class CommandToggleDataLabels:CommandExecutor
		{
			/// <summary>
			/// Bound to the ToggleDataLabels command type only.
			/// </summary>
			internal CommandToggleDataLabels ( ): base( Dundas.Charting.WebControl.ChartCommandType.ToggleDataLabels )
            {
			}

            protected override void SetDefaultItems()
            {
                base.SetDefaultItems();
            }

			internal override bool IsSupportState(){
				return true;
			}

            /// <summary>
            /// True only when at least one series is found and every one has ShowLabelAsValue set;
            /// finding no series gives false.
            /// </summary>
            internal override bool GetToggleState(Command cmd, object context, string parameters)
            {
				// Create list of selected series (default if needed)
				bool enabled = false;
				ArrayList selectedElements = this.CreateMergeContext(cmd, context, parameters, ContextElementType.Series);
				if(selectedElements.Count == 0){
					selectedElements = this.GetChartElements(cmd, ContextElementType.Series, false);
				}
				enabled = (selectedElements.Count > 0);
				
				foreach(ObjectInfo selectedElement in selectedElements){
					enabled = enabled && selectedElement.HitSeries.ShowLabelAsValue;
				}
				
				return enabled;
			}
            /// <summary>
            /// Without a ChartUI this returns the same failed result as the other executors.
            /// Otherwise it flips ShowLabelAsValue on each target series separately, so a partly
            /// labelled selection ends up with the opposite mix rather than all on or all off.
            /// </summary>
            internal override CommandResult Execute(Command cmd, object selectedObject, string parameters)
            {
				if(cmd.ChartUI == null){
					return new CommandResult(false, Dundas.Charting.WebControl.ChartUI.GetFormattedString(StringDecoder.Decode("ᒬᓘᓖᓖᓊᓗᓍᒬᓑᓊᓛᓝᒷᓘᓝᒲᓗᓒᓝᓒᓊᓕᓒᓣᓎᓍ"), new object[0]));
				}

                _ = cmd.ChartUI.ChartObj;

				// Create list of selected series (default if needed)
				ArrayList selectedElements = this.CreateMergeContext(cmd, selectedObject, parameters, ContextElementType.Series);
				if(selectedElements.Count == 0){
					selectedElements = this.GetChartElements(cmd, ContextElementType.Series, false);
				}

				foreach( ObjectInfo selectedElement in selectedElements ){
					selectedElement.HitSeries.ShowLabelAsValue = !selectedElement.HitSeries.ShowLabelAsValue;
				}

				return new CommandResult();
			}
		}
}
