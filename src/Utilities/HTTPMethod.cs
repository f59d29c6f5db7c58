/*
 * Two HTTP methods; POST is listed first, so it is the zero default.
 */
namespace ZalreLia.Utilities
{
    public enum HTTPMethod
    {
        POST,
        GET
    }
}
