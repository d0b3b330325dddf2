// Stand-in for the engine's SceneManagement over the scenes the host registered by name and build
// index (a load takes effect at the end of the frame), and for UnityWebRequest doing real HTTP
// through HttpClient.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Names and build indices are looked up in World on each call; every load goes through
    /// World.RequestScene, so a later request in a frame replaces an earlier one, and each web
    /// request runs on a pool task whose completion is posted back to the frame loop.
    /// </summary>
    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }
        public int buildIndex { get { return World.SceneIndex(name); } }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene(World.ActiveScene); }
        public static void LoadScene(string sceneName) { World.RequestScene(sceneName); }
        public static void LoadScene(int sceneBuildIndex) { World.RequestScene(World.SceneByIndex(sceneBuildIndex)); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return World.RequestScene(sceneName); }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// A request that runs past ten seconds fails here as a network error, while Unity's
        /// request has no timeout unless one is set.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        /// <summary>Requests sent and not yet answered (World.Run paces frames to real time meanwhile).</summary>
        internal static int inFlight;
        HttpResponseMessage response;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; downloadHandler = new DownloadHandler(); }
        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET"); }

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }

        public UnityWebRequestAsyncOperation Send() { return SendWebRequest(); }

        /// <summary>Sends on a worker; the operation completes on the frame after the answer comes.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            System.Threading.Interlocked.Increment(ref inFlight);
            Task.Run(async () =>
            {
                try
                {
                    response = await client.SendAsync(new HttpRequestMessage(new HttpMethod(method), url));
                    downloadHandler.data = await response.Content.ReadAsByteArrayAsync();
                    isHttpError = (int)response.StatusCode >= 400;
                    if (isHttpError) error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e)
                {
                    isNetworkError = true;
                    error = e.InnerException?.Message ?? e.Message;
                }
            }).ContinueWith(t => { World.PostFromThread(() => op.Complete()); System.Threading.Interlocked.Decrement(ref inFlight); });
            return op;
        }

        public string GetResponseHeader(string name)
        {
            if (response == null) return null;
            if (response.Headers.TryGetValues(name, out var values)) return string.Join(", ", values);
            if (response.Content.Headers.TryGetValues(name, out values)) return string.Join(", ", values);
            return null;
        }

        public void Dispose() { response?.Dispose(); }
    }
}
