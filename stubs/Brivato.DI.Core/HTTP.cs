// Stand-in for the maker's library Brivato.DI.Core (not to be had here): the HTTP transport,
// handed on to System.Net.
using System.Net;
using System.Text;

namespace Brivato.DI.Core
{
    public static class HTTP
    {
        /// <summary>
        /// Posts the body as UTF-8 text and returns the answer's body.
        /// </summary>
        public static string WebPost(string url, string body)
        {
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                client.Headers[HttpRequestHeader.ContentType] = "text/plain; charset=utf-8";
                return client.UploadString(url, body);
            }
        }
    }
}
