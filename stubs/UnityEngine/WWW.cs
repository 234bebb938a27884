// Stands in for the Unity engine: WWW, a web request (HTTP GET) running in the background.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Starts the GET at once on its own thread; isDone turns true when the answer (or a failure)
    /// is in. text and bytes hold the body, error the failure or a non-success status.
    /// </summary>
    public class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient();
        private byte[] body = new byte[0];
        private string failure;
        private volatile bool done;

        public WWW(string url)
        {
            this.url = url;
            new Thread(Get) { IsBackground = true }.Start();
        }

        private void Get()
        {
            try
            {
                using (HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Get, url)))
                using (MemoryStream read = new MemoryStream())
                {
                    response.Content.ReadAsStream().CopyTo(read);
                    body = read.ToArray();
                    if (!response.IsSuccessStatusCode)
                        failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
            done = true;
        }

        public string url { get; private set; }

        public bool isDone
        {
            get { return done; }
        }

        public byte[] bytes
        {
            get { return done ? body : new byte[0]; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        public string error
        {
            get { return done ? failure : null; }
        }

        public void Dispose()
        {
        }
    }
}
