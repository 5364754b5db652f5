/*
 * Describes an image's layout as a layer tied to a native handle: construction passes the handle
 * and wrapper to LayerBase, equality is left to LayerBase, and the size, scroll and page values
 * are read-only.
 */
using System;
using System.ComponentModel;

  /** <summary>
   Provides information about the layout and size of an image.
   </summary>
 */
  [Category("Component")]
  internal sealed class ImageViewLayer : LayerBase, IEquatable<ImageViewLayer> {
  /// <summary>
  /// Internal, so instances are created only inside this assembly; both arguments go unchanged to
  /// the base constructor.
  /// </summary>
  internal ImageViewLayer(NativeHandle2 handle, HandleWrapper wrapper) : base(handle, wrapper) {
  }

  [Category("Settings"), Description("Test whether the two ViewLayers are the same.")]
  public bool Equals(ImageViewLayer other) {
    // The size, scroll and page properties below take no part in this comparison.
    return base.Equals(other);
  }

  [Category("Settings"), Description("The content width of the image.")]
  public int ContentWidth {
    get;
  }
  [Category("Settings"), Description("The content height of the image.")]
  public int ContentHeight {
    get;
  }
  [Category("Settings"), Description("The scroll width of the image.")]
  public int ScrollWidth {
    get;
  }
  [Category("Settings"), Description("The scroll height of the image.")]
  public int ScrollHeight {
    get;
  }

  [Category("Settings"), Description("The offset to the top of the current page.")]
  public int PageOffsetTop {
    get;
  }
  [Category("Settings"), Description("The width of the content on the current page.")]
  public int PageContentWidth {
    get;
  }
  [Category("Settings"), Description("The height of the content on the current page.")]
  public int PageContentHeight {
    get;
  }
  [Category("Settings"), Description("Whether the image is truncated.")]
  public bool IsTruncated {
    get;
  }
  }
