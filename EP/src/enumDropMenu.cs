/*
 * Drop menu choices; CANCEL is zero, the default for unset values.
 */
namespace EP
{
    public enum enumDropMenu
    {
        CANCEL = 0,
        COPY,
        MOVE,
        DELETE
    }
}
