/*
 * Stand-in for the Unity engine, written from the game's calls: WWW and WWWForm. A request is a real
 * HTTP request made at once (GET, or a multipart POST with a form). Only loopback hosts are contacted;
 * any other host ends at once with an error, as on a machine with no network.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<Tuple<string, string>> fields = new List<Tuple<string, string>>();
        internal readonly List<Tuple<string, byte[], string, string>> files = new List<Tuple<string, byte[], string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(Tuple.Create(fieldName, value)); }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            files.Add(Tuple.Create(fieldName, contents, fileName, mimeType));
        }
    }

    public class WWW : IDisposable
    {
        public string text { get; private set; } = "";
        public string error { get; private set; }
        public bool isDone { get; private set; }

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            try
            {
                Uri uri = new Uri(url);
                if (!uri.IsLoopback) throw new HttpRequestException("Cannot resolve destination host");
                using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                {
                    HttpResponseMessage response;
                    if (form == null) response = client.GetAsync(uri).Result;
                    else
                    {
                        MultipartFormDataContent content = new MultipartFormDataContent();
                        foreach (var f in form.fields) content.Add(new StringContent(f.Item2 ?? ""), f.Item1);
                        foreach (var f in form.files)
                        {
                            ByteArrayContent bytes = new ByteArrayContent(f.Item2 ?? new byte[0]);
                            bytes.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(f.Item4);
                            content.Add(bytes, f.Item1, f.Item3);
                        }
                        response = client.PostAsync(uri, content).Result;
                    }
                    text = response.Content.ReadAsStringAsync().Result;
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = (e.GetBaseException()).Message;
            }
            isDone = true;
        }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? ""); }

        /// <summary>
        /// Empty in this stub, while Unity's Dispose aborts a request that is still in progress.
        /// </summary>
        public void Dispose() { }
    }
}
