namespace Dundas.Charting.WebControl.Svg
{
    /// <summary>
    /// Describes options to <see cref="SvgRenderer.OpenSvgDocument"/> method.
    /// </summary>
    public struct SvgOpenParameters
    {
        /// <summary>
        /// Initializes <see cref="SvgOpenParameters"/> instance.
        /// </summary>
        /// <param name="toolTipsEnabled">Tool tips will be generated automatically by svg.</param>
        /// <param name="resizable">Svg will be resizable.</param>
        /// <param name="preserveAspectRatio">Ratio will be preserved after resizing.</param>
        public SvgOpenParameters(bool toolTipsEnabled, bool resizable, bool preserveAspectRatio)
        {
            // A struct constructor must assign every field. The default value instead leaves all
            // three flags false.
            this.toolTipsEnabled = toolTipsEnabled;
            this.resizable = resizable;
            this.preserveAspectRatio = preserveAspectRatio;
        }

        /// <summary> Tool tips will be generated automatically by svg. </summary>
        public bool toolTipsEnabled;
        /// <summary> Svg will be resizable. </summary>
        public bool resizable;
        /// <summary> Ratio will be preserved after resizing. </summary>
        public bool preserveAspectRatio;
    }
}
