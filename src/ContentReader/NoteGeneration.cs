/*
 * Turns a MIDI file's bytes into the time-ordered notes of one difficulty and passes them to
 * onSuccess, or passes the parse error's message to onError and stops. Tempo changes from every
 * track are gathered and sorted once, then each kept note-on is timed against them by
 * TicksToSeconds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Evvezo.BeatSpeed.DataDto;
using Evvezo.Data;
using NAudio.Midi;

namespace ContentReader
{
    /// <summary>
    /// Reads the notes of one difficulty from a standard MIDI file. The callbacks run before
    /// LoadFileContent returns.
    /// </summary>
    public static class NoteGeneration
    {
        const int DEFAULT_TEMPO = 500000; // microseconds per quarter note (120 bpm)

        public static void LoadFileContent(byte[] file, Difficulty difficulty, Action<List<NoteData>> onSuccess, Action<string> onError)
        {
            MidiFile midi;
            try
            {
                // Non-strict parsing; an exception from the constructor becomes an onError call
                // instead of reaching the caller.
                midi = new MidiFile(new MemoryStream(file), false);
            }
            catch (Exception e)
            {
                onError(e.Message);
                return;
            }

            // The five notes lowNote to lowNote+4 form the chart; e.g. Hard (2) gives 84, so note
            // 86 becomes stringIndex 2 and notes outside 84-88 are dropped.
            int lowNote = 60 + 12 * (int)difficulty;
            List<TempoEvent> tempos = new List<TempoEvent>();
            List<NoteOnEvent> notes = new List<NoteOnEvent>();
            for (int track = 0; track < midi.Tracks; track++)
            {
                foreach (MidiEvent midiEvent in midi.Events[track])
                {
                    if (midiEvent is TempoEvent)
                    {
                        tempos.Add((TempoEvent)midiEvent);
                    }
                    else if (MidiEvent.IsNoteOn(midiEvent))
                    {
                        NoteOnEvent noteOn = (NoteOnEvent)midiEvent;
                        if (noteOn.NoteNumber >= lowNote && noteOn.NoteNumber <= lowNote + 4)
                        {
                            notes.Add(noteOn);
                        }
                    }
                }
            }
            tempos = tempos.OrderBy(o => o.AbsoluteTime).ToList();

            List<NoteData> res = new List<NoteData>();
            foreach (NoteOnEvent noteOn in notes.OrderBy(o => o.AbsoluteTime))
            {
                NoteData note = new NoteData();
                note.stringIndex = noteOn.NoteNumber - lowNote;
                // nodeID is the note's position in time order; OrderBy is stable, so notes on the
                // same tick keep their track-then-file order.
                note.nodeID = res.Count;
                note.timeAppear = TicksToSeconds(noteOn.AbsoluteTime, tempos, midi.DeltaTicksPerQuarterNote);
                res.Add(note);
            }
            onSuccess(res);
        }

        /// <summary>
        /// Sums each tempo segment before the tick as ticks * microseconds per quarter / ticks per
        /// quarter; e.g. 480 ticks a quarter, 500000 until a change to 250000 at tick 960, note at
        /// 1440: 960*500000/480 = 1.0 s plus 480*250000/480 = 0.25 s, giving 1.25 s.
        /// </summary>
        static float TicksToSeconds(long ticks, List<TempoEvent> tempos, int ticksPerQuarterNote)
        {
            double seconds = 0;
            long lastTick = 0;
            int tempo = DEFAULT_TEMPO;
            foreach (TempoEvent tempoEvent in tempos)
            {
                // A tempo change at or after the note's tick cannot affect its time.
                if (tempoEvent.AbsoluteTime >= ticks)
                {
                    break;
                }
                seconds += (tempoEvent.AbsoluteTime - lastTick) * (double)tempo / ticksPerQuarterNote / 1000000.0;
                lastTick = tempoEvent.AbsoluteTime;
                tempo = tempoEvent.MicrosecondsPerQuarterNote;
            }
            seconds += (ticks - lastTick) * (double)tempo / ticksPerQuarterNote / 1000000.0;
            return (float)seconds;
        }
    }
}
