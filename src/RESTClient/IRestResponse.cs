/*
 * Read-only view of a REST response: error flag and message, URL, HTTP status, raw content and
 * typed data.
 */
using System.Net;

namespace RESTClient
{
    public interface IRestResponse<T>
    {
        bool IsError { get; }

        string ErrorMessage { get; }

        string Url { get; }

        HttpStatusCode StatusCode { get; }

        string Content { get; }

        T Data { get; }
    }
}
