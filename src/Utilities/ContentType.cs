/*
 * Lists four content types; NONE comes last, so the zero default is
 * APPLICATION_X_WWW_FORM_URLENCODED.
 */
namespace ZalreLia.Utilities
{
    public enum ContentType
    {
        APPLICATION_X_WWW_FORM_URLENCODED, APPLICATION_JSON,
        APPLICATION_XML, NONE
    }
}
