public enum GartaroDemoGameStage
{
    None = 0,
    Waiting = 1,
    Playing = 2,
    Continue = 3,
    Pause = 4,
    GameOver = 5,
    /// <summary>
    /// No member has value 6; AutoPlay is 7.
    /// </summary>
    AutoPlay = 7
}
