using System;
using System.IO;
using System.Text;

namespace Evvezo.Utils
{
    /// <summary>
    /// File helpers that touch no engine object, so they may run off the main thread.
    /// </summary>
    public static class FileUtilities
    {
        /// <summary>
        /// Base64 of the UTF-8 bytes; Convert.FromBase64String gives them back.
        /// </summary>
        public static string EncodeData(string data)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(data));
        }

        /// <summary>
        /// Writes the bytes to path, making its folder first.
        /// </summary>
        public static void SaveFileOtherThread(byte[] data, string path)
        {
            string folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            File.WriteAllBytes(path, data);
        }
    }
}
