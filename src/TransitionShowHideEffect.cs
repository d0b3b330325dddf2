/// <summary>
/// Show and hide effects with implicit values from zero to four.
/// </summary>
public enum TransitionShowHideEffect
{
    Show,
    ShowImmediately,
    Hide,
    HideInMenu,
    HideImmediately
}
