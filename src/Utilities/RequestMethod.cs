/*
 * Four request methods; GET is zero, so reordering changes stored numeric values.
 */
namespace ZalreLia.Utilities
{
    public enum RequestMethod
    {
        GET,
        POST,
        PUT,
        DELETE
    }
}
