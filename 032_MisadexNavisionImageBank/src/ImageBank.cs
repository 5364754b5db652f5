/*
 * Defines the numeric source table codes used by image relations, and the levels of image
 * protection.
 */
namespace Misadex.Navision.ImageBank
{
    public enum ImageTableRelation
    {
        Unknown = 0,
        /// <summary>
        /// Item is 1 because Unknown is pinned to 0; the repositories cast it to int for the
        /// [Source Table] column.
        /// </summary>
        Item,
        Salesperson,
        Customer,
        Vendor,
        Contact,
        ItemCollection
    }

    public enum ImageProtectionLevel
    {
        Locked,
        Internal,
        Protected,
        Public
    }
}
