/*
 * Declares three server choices; None is the zero value, so it is the default.
 */
namespace ZalreLia.PricingTool
{
    public enum Servers
    {
        None,
        SeldeTro,
        External
    }
}
