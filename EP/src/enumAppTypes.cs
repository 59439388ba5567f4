/*
 * Application target kinds; Desktop is zero and thus the default value.
 */
namespace EP
{
    public enum enumAppTypes
    {
        Desktop,
        Kiosk,
        WebSite
    }
}
