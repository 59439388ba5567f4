/*
 * Permission bits 1, 2 and 4 that combine by OR, e.g. Admin|Viewer is 5; None is 0.
 */
namespace EP
{
    public enum enumPermission
    {
        None = 0,
        Admin = (1 << 0),
        Designer = (1 << 1),
        Viewer = (1 << 2),
    }
}
