/*
 * Sends an INotice either blocking or as a Task returning the HTTP response, with overloads
 * choosing whether SSL is used.
 */
namespace Bugsnag.Common
{
    using System.Threading.Tasks;

    internal interface IClient
    {
        void Send(INotice notice);

        void Send(INotice notice, bool useSSL);

        Task<System.Net.Http.HttpResponseMessage> SendAsync(INotice notice);

        Task<System.Net.Http.HttpResponseMessage> SendAsync(INotice notice, bool useSSL);
    }
}
