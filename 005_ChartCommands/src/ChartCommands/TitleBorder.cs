namespace ChartCommands
{
    /// <summary>
    /// A custom border skin with a title area.
    /// </summary>
    internal class TitleBorder : FlatFramedBorderStyle
    {
        #region Constructors

        /// <summary>
        /// A default constructor.
        /// </summary>
        public TitleBorder()
        {
            // Modify default size of the border spike
            this.StartPadding = new System.Drawing.SizeF(this.StartPadding.Width, this.BorderSize * 2);
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Gets the custom border skin name.
        /// </summary>
        public override string Name
        {
            get
            {
                // The name is decoded again on every read and is not cached.
                return StringDecoder.Decode("ᒯᓛᓊᓖᓎᒽᓒᓝᓕᓎᒟ");
            }
        }

        /// <summary>
        /// Retrieve the rectangle where title will be drawn.
        /// </summary>
        /// <returns>Title text position.</returns>
        public override System.Drawing.RectangleF GetTitlePositionInBorder()
        {
            // Every value scales with borderSize, so a borderSize of 10 gives a rectangle at (2.5,
            // 2.5), 2.5 wide and 16 high.
            return new System.Drawing.RectangleF(this.BorderSize * 0.25F, this.BorderSize * 0.25F, this.BorderSize * 0.25F, this.BorderSize * 1.6F);
        }
        #endregion
    }
}
