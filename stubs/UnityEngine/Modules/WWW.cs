// Stand-in for Unity's UnityEngine.WWW (the engine can't be had here): a real HTTP GET started at
// construction; a coroutine yielding it waits until it is done. `error` is null on success, else the
// status or the failure's message.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public readonly string url;
        volatile bool done;
        string fail;
        byte[] body = new byte[0];
        Texture2D tex;

        public WWW(string url)
        {
            this.url = url;
            Task.Run(() => Fetch());
        }

        async Task Fetch()
        {
            try
            {
                Uri uri = new Uri(url);
                using (HttpResponseMessage response = await client.GetAsync(uri))
                {
                    body = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode)
                        fail = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                fail = e.Message;
            }
            done = true;
        }

        public string error { get { return done ? fail : null; } }

        public override bool keepWaiting { get { return !done; } }

        public string text { get { return done ? Encoding.UTF8.GetString(body) : ""; } }

        // A texture sized from the PNG header (big-endian width/height at bytes 16 and 20); 0 x 0 when
        // the body is not a PNG.
        public Texture2D texture
        {
            get
            {
                if (tex != null || !done)
                    return tex ?? new Texture2D(0, 0);
                byte[] b = body;
                bool png = b.Length >= 24 && b[0] == 0x89 && b[1] == (byte)'P' && b[2] == (byte)'N' && b[3] == (byte)'G';
                tex = png ? new Texture2D(BigEndian(b, 16), BigEndian(b, 20)) : new Texture2D(0, 0);
                return tex;
            }
        }

        static int BigEndian(byte[] b, int at)
        {
            return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3];
        }
    }
}
