namespace Evvezo.BeatSpeed.DataDto
{
    /// <summary>
    /// Chart difficulty: each one reads its own five MIDI notes, from 60 + 12 * value (Easy 60-64,
    /// Medium 72-76, Hard 84-88, Expert 96-100).
    /// </summary>
    public enum Difficulty
    {
        Easy = 0,
        Medium = 1,
        Hard = 2,
        Expert = 3
    }
}
