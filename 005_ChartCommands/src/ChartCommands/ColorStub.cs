/*
 * Declares an empty internal class with no fields, methods or behavior.
 */
using System.Drawing.Design;
namespace ChartCommands
{
    internal class ColorStub
    {
       
    }
}
