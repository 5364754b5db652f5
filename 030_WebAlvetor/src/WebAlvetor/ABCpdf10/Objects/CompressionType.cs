/*
 * Names the ways a stream's data may be compressed, encoded or encrypted, and tags each member
 * with Category and Description attributes for component-model display. Only None has a set value,
 * so the members are plain ints in declaration order.
 */
using System.ComponentModel;
#pragma warning disable 1591
namespace WebAlvetor.ABCpdf10.Objects {
    #region CompressionType Enumeration
    [Category("Settings")]
    [Description("CompressionType Enumeration.")]
    internal enum CompressionType {
        /// <summary>
        /// None is 0, so an unset value reads as not compressed; each later member adds one, which
        /// gives Flate 2 and Jpeg 5.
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
        /// Crypt is last at 11; a member inserted above it would renumber every stored integer
        /// value that follows.
        /// </summary>
        [Category("Settings")]
        [Description("Security handler encrypted.")]
        Crypt,
    }
    #endregion
}
