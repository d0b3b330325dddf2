using System;
using System.Collections.Generic;

/// <summary>
/// What PlayerDataService keeps for the player.
/// </summary>
[Serializable]
public class PlayerDataModel
{
    public bool RemoveAds;
    public bool VipUser;
    public List<PlayerSongModel> SongData = new List<PlayerSongModel>();
    public PlayerIapModel iapData = new PlayerIapModel();
}
