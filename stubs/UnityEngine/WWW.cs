// Stand-in for UnityEngine.WWW and WWWForm (the engine is absent here): a file path or file://
// address is read from disk; any other address is fetched over HTTP. Yielding it waits until done.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient http = new HttpClient();
        readonly Task<byte[]> fetch;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || uri.IsFile)
            {
                string path = uri != null && uri.IsFile ? uri.LocalPath : url;
                fetch = Task.FromResult(File.Exists(path) ? File.ReadAllBytes(path) : null);
                if (!File.Exists(path)) error = "Couldn't open file " + path;
            }
            else
                fetch = Task.Run(async () =>
                {
                    try
                    {
                        HttpResponseMessage response = form == null ? await http.GetAsync(uri) : await http.PostAsync(uri, form.content);
                        if (!response.IsSuccessStatusCode) { error = (int)response.StatusCode + " " + response.ReasonPhrase; return null; }
                        return await response.Content.ReadAsByteArrayAsync();
                    }
                    catch (Exception ex) { error = ex.Message; return null; }
                });
        }

        public string url { get; }
        public string error { get; private set; }
        public bool isDone { get { return fetch.IsCompleted; } }
        public override bool keepWaiting { get { return !isDone; } }
        public byte[] bytes { get { return fetch.Result; } }
        public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture { get { var t = new Texture2D(2, 2) { name = Path.GetFileName(url) }; LoadImageIntoTexture(t); return t; } }
        public void LoadImageIntoTexture(Texture2D texture) { texture.imageBytes = bytes; }
        /// <summary>
        /// Does nothing in this stub, so an HTTP fetch keeps running; Unity's Dispose aborts a
        /// download still in progress and frees the object.
        /// </summary>
        public void Dispose() { }
    }

    public class WWWForm
    {
        internal readonly MultipartFormDataContent content = new MultipartFormDataContent();
        public void AddField(string fieldName, string value) { content.Add(new StringContent(value), fieldName); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            // The mimeType argument is ignored here, unlike Unity's WWWForm, which sends it as
            // that part's content type.
            content.Add(new ByteArrayContent(contents), fieldName, fileName);
        }
    }
}
