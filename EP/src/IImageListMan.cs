/*
 * Declares lookups that map performers and standard project icons to image indexes.
 */
using CyvoLix;

namespace EP
{
    public interface IImageListMan
    {
        int GetImageIndex(IPerformer p);
        bool UseDefaultIcon { get; }
        int StandardImage(enumProjectIcons ico);
        LibItemData GetLibItem();
    }
}
