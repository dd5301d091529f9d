// Engine stand-in (Unity 4.x): WWW, a real request (http, https, file://) run in the background; done on a later frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        // A self-signed certificate is accepted from a loopback host only (the local server stand-in makes one).
        static readonly HttpClient client = new HttpClient(new HttpClientHandler
        {
            UseProxy = false,
            ServerCertificateCustomValidationCallback = (request, cert, chain, errors) =>
                errors == SslPolicyErrors.None || request.RequestUri.IsLoopback,
        });

        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly int startFrame = Time.frameCount;
        volatile bool finished;
        byte[] m_Bytes = new byte[0];
        string m_Error;
        Dictionary<string, string> m_Headers = new Dictionary<string, string>();

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            Task.Run(() => Fetch(postData, headers));
        }

        async Task Fetch(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var uri = new Uri(url);
                if (uri.IsFile)
                {
                    if (File.Exists(uri.LocalPath)) m_Bytes = await File.ReadAllBytesAsync(uri.LocalPath, cancel.Token);
                    else m_Error = "Couldn't open file " + uri.LocalPath;
                    return;
                }
                var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                if (headers != null)
                    foreach (KeyValuePair<string, string> h in headers)
                        if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                        {
                            request.Content.Headers.Remove(h.Key);
                            request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                using (HttpResponseMessage response = await client.SendAsync(request, cancel.Token))
                {
                    var received = new Dictionary<string, string>();
                    received["STATUS"] = "HTTP/" + response.Version.ToString(2) + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    foreach (var h in response.Headers) received[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    foreach (var h in response.Content.Headers) received[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    m_Bytes = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                    m_Headers = received;
                    if ((int)response.StatusCode >= 400) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                m_Error = e is OperationCanceledException ? "Aborted" : e.GetBaseException().Message;
            }
            finally
            {
                finished = true;
            }
        }

        public string url { get; private set; }
        public bool isDone { get { return finished && Time.frameCount > startFrame; } }
        /// <summary>
        /// In this stub progress jumps straight from 0 to 1 when done, whereas Unity's WWW reports
        /// partial progress while the download runs.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error { get { return isDone ? m_Error : null; } }
        public byte[] bytes { get { return isDone ? m_Bytes : new byte[0]; } }
        public int bytesDownloaded { get { return bytes.Length; } }
        public string text { get { using (var reader = new StreamReader(new MemoryStream(bytes), System.Text.Encoding.UTF8, true)) return reader.ReadToEnd(); } }
        public Dictionary<string, string> responseHeaders { get { return isDone ? m_Headers : new Dictionary<string, string>(); } }
        public ThreadPriority threadPriority { get; set; } = ThreadPriority.Normal;
        /// <summary>
        /// In this stub the texture, audio clip and asset bundle are empty objects named after the
        /// URL's file, not built from the downloaded bytes as Unity does.
        /// </summary>
        public Texture2D texture { get { return new Texture2D { name = Name }; } }
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType) { return new AudioClip { name = Name }; }
        public AssetBundle assetBundle { get { return new AssetBundle { name = Name }; } }
        string Name { get { return Path.GetFileNameWithoutExtension(new Uri(url).AbsolutePath); } }

        public void Dispose() { cancel.Cancel(); }
    }
}
