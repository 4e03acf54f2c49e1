/*
 * Item cost tiers from Cheap to Deluxe, numbered from 1.
 */
namespace DataBaseLib
{
    public enum ItemType
    {
        Cheap = 1,
        Ordinary,
        Expensive,
        Deluxe
    }
}
