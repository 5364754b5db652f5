/*
 * Sorts stream data by how it is compressed, encoded or encrypted, with Category and Description
 * attributes on each member for component-model display. The values are ints assigned in
 * declaration order, starting from an explicit zero.
 */
using System.ComponentModel;
#pragma warning disable 1591
namespace WebAlvetor.ABCpdf11.Objects {
    #region CompressionType Enumeration
    [Category("Settings")]
    [Description("CompressionType Enumeration.")]
    internal enum CompressionType {
        /// <summary>
        /// An unset value is 0 and so means not compressed; counting on from it, Lzw is 3 and Jpx
        /// is 6.
        /// </summary>
        [Category("Settings")]
        [Description("Not compressed.")]
        None = 0,
        [Category("Settings")]
        [Description("Compressed in an undefined or complex way.")]
        Unknown,
        [Category("Settings")]
        [Description("Flate compressed.")]
        Flate,
        [Category("Settings")]
        [Description("LZW compressed.")]
        Lzw,
        [Category("Settings")]
        [Description("CCITT compressed.")]
        Ccitt,
        [Category("Settings")]
        [Description("JPEG compressed.")]
        Jpeg,
        [Category("Settings")]
        [Description("JPEG 2000 compressed.")]
        Jpx,
        [Category("Settings")]
        [Description("ASCII Hex encoded.")]
        AsciiHex,
        [Category("Settings")]
        [Description("ASCII 85 encoded.")]
        Ascii85,
        [Category("Settings")]
        [Description("Run length compressed.")]
        RunLength,
        [Category("Settings")]
        [Description("JBIG2 compressed.")]
        Jbig2,
        /// <summary>
        /// At 11, Crypt closes the list; adding a member above it would shift the stored integers
        /// of all the members below.
        /// </summary>
        [Category("Settings")]
        [Description("Security handler encrypted.")]
        Crypt,
    }
    #endregion
}
