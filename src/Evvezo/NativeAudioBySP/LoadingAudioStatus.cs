/*
 * Loading stages and outcomes numbered from one; None takes the implicit value five.
 */
namespace Evvezo.NativeAudioBySP
{
    public enum LoadingAudioStatus{
        Load_StreamingAsset = 1,
        Load_FromInternet = 2,
        Load_Success = 3,
        Load_Fail = 4,
        None
    }
}
