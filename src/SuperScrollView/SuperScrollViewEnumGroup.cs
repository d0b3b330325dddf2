namespace SuperScrollView
{
    /// <summary>
    /// ListView Items arrange type.
    /// </summary>
    public enum ListItemArrangeType
    {
        TopToBottom,
        BottomToTop,
        LeftToRight,
        RightToLeft
    }

    /// <summary>
    /// Enumeration value sequential by corners of RectTransform
    /// </summary>
    public enum ItemCornerEnum
    {
        LeftBottom,
        LeftTop,
        RightTop,
        RightBottom
    }

    internal enum LoadingTipStatus
    {
        None,
        WaitRelease,
        WaitLoad,
        Loaded
    }

    public enum SnapStatus
    {
        NoTargetSet,
        TargetHasSet,
        SnapMoving,
        SnapMoveFinish
    }
}
