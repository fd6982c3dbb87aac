/*
 * The icon size a TrashButton takes from its trash_type attribute.
 */
namespace SylaTor.Views
{
    public enum TrashButtonType
    {
        LargeTrash = 0,
        SmallTrash = 1
    }
}
