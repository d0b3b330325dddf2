using System;

/// <summary>
/// The player's best score on one song.
/// </summary>
[Serializable]
public class PlayerSongModel
{
    public string id;
    public int score;
}
