using System.Collections;
using System.Collections.Generic;
using System.IO;
using Evvezo.Data;
using Evvezo.Utils;
using UnityEngine;

/// <summary>
/// Shown with the selected ConfigSongItem: loads the song's two charts (midi1.mid and midi2.mid
/// beside its audio file), announces LoadingContentFileFinish with the notes and closes.
/// </summary>
public class DialogLoadingSong : UIDialog
{
    public override void Shown()
    {
        StartCoroutine(RoutineLoadSong((ConfigSongItem)Parameter));
    }

    IEnumerator RoutineLoadSong(ConfigSongItem song)
    {
        // Close is ignored while the dialog is still showing.
        yield return null;

        string folder = Path.GetDirectoryName(song.GetSongCachePath());
        List<NoteData> notes = GameUtils.LoadContentASong(Path.Combine(folder, "midi1.mid"), Path.Combine(folder, "midi2.mid"));
        Debug.Log("DialogLoadingSong: " + song.songName + " has " + notes.Count + " notes");

        MessageBus.Annouce(new Message(MessageBusType.LoadingContentFileFinish, notes));
        Close();
    }
}
