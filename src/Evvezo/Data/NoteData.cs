using System;

namespace Evvezo.Data
{
    /// <summary>
    /// One note of a chart: its pad string (0-4 within a chart), a running id and the time in
    /// seconds from the song's start when it must be hit.
    /// </summary>
    [Serializable]
    public class NoteData
    {
        public int stringIndex;
        public int nodeID;
        public float timeAppear;
    }
}
