using System;
using UnityEngine;
using Evvezo;
using DG.Tweening;
using MultiThread;
using System.IO;

namespace Evvezo.Utils
{
    internal enum FileIOStage
    {
        OK = 1,                      // OK
        SaveFileException = -101,    // Save File Exception
        FileNotExist = -102,         // File Not Exist     Error:    2002 / 2003
        ExtractFileFailed = -103,    // Extract File Failed
        Timeout = -104,              // Time Out

        DownloadFailed = -105,
        ConfigSongFailed = -106,

        PreloadFileFailed = -108,
        ContentFileError = -109,     // ContentFile Exception, Can not load file - cookie - Error:    2020
    }
}
