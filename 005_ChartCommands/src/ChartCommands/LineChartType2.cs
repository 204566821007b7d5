/*
 * Defines a line chart type whose tension defaults to 0.5: the constructor sets Tension to that
 * value, the default-tension override returns the same value, and tension support is reported as
 * enabled.
 */
namespace ChartCommands {
    using System.Drawing;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    
    
    ///  <summary>
    ///  Line chart type with a default tension.
    /// </summary>
    internal class LineChartType2 : ChartType  {
        
        public LineChartType2() : 
                base() {
            this.Tension = 0.5F;
        }
        
        public override string Name {
            get {
                return StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒻᓊᓗᓐᓎ");
            }
        }
        
        public override System.Drawing.Image GetImage(Dundas.Charting.WebControl.ChartTypes.ChartTypeRegistry registry) {
            // The icon is looked up in the registry's resource manager under Name plus a decoded
            // suffix; a null lookup result casts to a null Image.
            return ((System.Drawing.Image)(registry.ResourceManager.GetObject(this.Name + StringDecoder.Decode("ᒬᓑᓊᓛᓝᒽᓢᓙᓎ"))));
        }
        
        protected override float GetDefaultTension() {
            return 0.5F;
        }
        
        protected override bool IsLineTensionSupported() {
            return true;
        }
    }
}
