/*
 * Five HTTP verbs; GET is first, so it is the default value.
 */
namespace RESTClient
{
    public enum Method
    {
        GET,
        POST,
        PATCH,
        DELETE,
        PUT
    }
}
