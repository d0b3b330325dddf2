namespace RenbeVik.InfinityScrollView
{
    public enum InfinityType
    {
        Vertical,
        Horizontal
    }

    public enum DetemineLocationType
    {
        /// <summary>
        /// Determine pos based on Top for Vertical, based on left for Horizontal
        /// </summary>
        BaseOnObjectCreate,

        /// <summary>
        /// Determine pos based on Bottom for Vertical, based on right for Horizontal
        /// </summary>
        OverrideLocation
    }

    /// <summary>
    /// Direction to setup Reposition & Scroll loop
    /// </summary>
    public enum VerticalType
    {
        TopToBottom,
        BottomToTop
    }

    /// <summary>
    /// Direction to setup Reposition & Scroll loop
    /// </summary>
    public enum HorizontalType
    {
        LeftToRight,
        RigthToLeft
    }
}
