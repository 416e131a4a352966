using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace Daltavio.Processes
{
    /// <summary>
    /// A process that GETs its URI and hands the answer to OnSuccess, or the failed result to
    /// OnError.
    /// </summary>
    public abstract class GetWebRequestProcess
    {
        #region PublicProperties
        public string Name { get; }
        public string URI { get; }
        public Sprite Icon { get; }
        #endregion

        protected GetWebRequestProcess(string name, string uri, Sprite icon)
        {
            Name = name;
            URI = uri;
            Icon = icon;
        }

        /// <summary>
        /// A coroutine: run it with StartCoroutine.
        /// </summary>
        public IEnumerator Run()
        {
            using (UnityWebRequest request = UnityWebRequest.Get(URI))
            {
                yield return request.SendWebRequest();

                if (request.result == UnityWebRequest.Result.Success)
                {
                    OnSuccess(request.downloadHandler.text);
                }
                else
                {
                    OnError(request.result);
                }
            }
        }

        protected abstract void OnSuccess(string requestResult);

        protected abstract void OnError(UnityWebRequest.Result errorResult);
    }
}
