// Stand-in for the Unity engine's modules that the project's scripts call: events, UI text and web requests.
// A web request is a real HTTP GET, done when it is sent.
using System;
using System.IO;
using System.Net;
using System.Text;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

namespace UnityEngine.UI
{
    /// <summary>
    /// A UI text; its GameObject carries a RectTransform
    /// </summary>
    public class Text : MonoBehaviour
    {
        public Color color { get; set; }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        private readonly string url;

        private UnityWebRequest(string url)
        {
            this.url = url;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri);
        }

        /// <summary>
        /// The server answered with a status of 400 or more
        /// </summary>
        public bool isHttpError { get; private set; }

        /// <summary>
        /// No answer came
        /// </summary>
        public bool isNetworkError { get; private set; }

        public string error { get; private set; }

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        /// <summary>
        /// Sends the GET and fills downloadHandler with the answer
        /// </summary>
        public object SendWebRequest()
        {
            try
            {
                using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
                    downloadHandler.text = client.DownloadString(url);
            }
            catch (WebException e) when (e.Response is HttpWebResponse response)
            {
                isHttpError = true;
                error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.StatusDescription;
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    downloadHandler.text = reader.ReadToEnd();
            }
            catch (WebException e)
            {
                isNetworkError = true;
                error = e.Message;
            }
            return null;
        }

        public void Dispose()
        {
        }
    }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }
}
