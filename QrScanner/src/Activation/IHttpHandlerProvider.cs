/*
 * Abstracts obtaining an HttpMessageHandler, the component that sends an HttpClient's requests.
 */
using System.Net.Http;

namespace Activation {
    public interface IHttpHandlerProvider
    {
        HttpMessageHandler GetMessageHandler();
    }
}
