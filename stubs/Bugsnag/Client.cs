// Stand-in for the Bugsnag notifier library's client, which the registry doesn't serve: it posts a
// notice's JSON to the notify URL it is given.
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Bugsnag.Common;
using Newtonsoft.Json;

namespace Bugsnag
{
    internal class Client : IClient
    {
        private readonly Uri _notifyUrl;

        public Client(string notifyUrl)
        {
            _notifyUrl = new Uri(notifyUrl);
        }

        /// <summary>
        /// The notify URL's own scheme decides; a file:// URL gets the JSON written to that file.
        /// </summary>
        public void Send(INotice notice)
        {
            _Send(notice, _notifyUrl);
        }

        public void Send(INotice notice, bool useSSL)
        {
            _Send(notice, _GetUrl(useSSL));
        }

        public Task<HttpResponseMessage> SendAsync(INotice notice)
        {
            return SendAsync(notice, _notifyUrl.Scheme == Uri.UriSchemeHttps);
        }

        public Task<HttpResponseMessage> SendAsync(INotice notice, bool useSSL)
        {
            var client = new HttpClient();
            return client.PostAsync(_GetUrl(useSSL), new StringContent(_ToJson(notice), Encoding.UTF8, "application/json"))
                .ContinueWith(response => { client.Dispose(); return response.Result; });
        }

        private static void _Send(INotice notice, Uri url)
        {
            using (var webClient = new WebClient())
            {
                webClient.Headers[HttpRequestHeader.ContentType] = "application/json";
                webClient.UploadString(url, "POST", _ToJson(notice));
            }
        }

        private Uri _GetUrl(bool useSSL)
        {
            return new UriBuilder(_notifyUrl) { Scheme = useSSL ? Uri.UriSchemeHttps : Uri.UriSchemeHttp, Port = _notifyUrl.IsDefaultPort ? -1 : _notifyUrl.Port }.Uri;
        }

        private static string _ToJson(INotice notice)
        {
            return JsonConvert.SerializeObject(notice);
        }
    }
}
