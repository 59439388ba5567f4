/*
 * Folder categories numbered 0 to 2, with Application as the default.
 */
namespace EP
{
    public enum enumFolderCategory
    {
        Application = 0,
        Microsoft,
        Customer
    }
}
