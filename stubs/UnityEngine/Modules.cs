// Stands in for the Unity engine (UnityEngine.SceneManagement, UnityEngine.Networking): only the
// members the scripts call. A web request is a real HTTP GET that has finished when
// SendWebRequest returns.
using System;
using System.Net.Http;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        private static Scene m_ActiveScene = new Scene { name = string.Empty };

        /// <summary>
        /// The objects of the scene left behind are gone, as a single-mode load unloads them.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            GameObject.m_SceneObjects.Clear();
            m_ActiveScene = new Scene { name = sceneName };
        }

        public static Scene GetActiveScene()
        {
            return m_ActiveScene;
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    /// <summary>
    /// Done already when SendWebRequest returns it.
    /// </summary>
    public class UnityWebRequestAsyncOperation
    {
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
            DataProcessingError
        }

        private static readonly HttpClient m_Client = new HttpClient();

        public string url;
        public Result result = Result.InProgress;
        public string error;
        public DownloadHandler downloadHandler = new DownloadHandler();

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest { url = uri };
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                using (HttpResponseMessage response = m_Client.GetAsync(url).GetAwaiter().GetResult())
                {
                    downloadHandler.text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    result = response.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                    error = response.IsSuccessStatusCode ? null : $"HTTP/1.1 {(int)response.StatusCode} {response.ReasonPhrase}";
                }
            }
            catch (Exception exception) when (exception is HttpRequestException || exception is InvalidOperationException || exception is UriFormatException)
            {
                // An address that cannot be reached or read at all.
                result = Result.ConnectionError;
                error = exception.Message;
            }
            return new UnityWebRequestAsyncOperation();
        }

        public void Dispose()
        {
        }
    }
}
