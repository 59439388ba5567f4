/*
 * Distribution methods; NONE is zero, so it is the default value.
 */
namespace EP
{
    public enum enmDistMethod
    {
        NONE = 0,
        LAN,
        FTP,
        EMAIL
    }
}
