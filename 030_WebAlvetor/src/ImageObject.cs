/*
 * Wraps an image object whose settings live as atoms in the argf dictionary and whose pixel
 * operations run through an ImageSource built from GetHandle(). Simple settings such as Width,
 * Height, BitsPerComponent and ColorSpaceType are written straight into argf under keys taken from
 * StringTable, while operations like rotation, compression or embedding create a fresh
 * ImageSource, call it, and then call GC.KeepAlive(this) so the object stays reachable until that
 * call has returned. Many operations need hak to be set and throw IGException otherwise. Saving
 * borrows the argg document's export settings, restores them afterwards, and falls back to a
 * System.Drawing Bitmap when that export fails.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using Atom = WebAlvetor.IG.Atoms.Atom;

using WebAlvetor.ImageGlue.Internal;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Objects;

#pragma warning disable 1591, 618

[Category("Component")]
internal sealed partial class ImageObject : StreamObject, IEquatable<ImageObject>
{
   /// <summary>
   /// Passes parent and syntax to the base constructor unchanged.
   /// </summary>
   internal ImageObject(NativeHandle2 parent, HandleWrapper syntax) : base(parent, syntax)
   {
   }
   
   [Category("Settings")]
   [Description("PixMap constructor.")]
   public ImageObject(HandleWrapper pool) : base(StringTable.anny(1402519998))
   {
      // With a null pool the object is created but never handed to pool.xju.
      if (pool != null)
      {
         pool.xju(this);
      }
   }

   [Category("Settings")]
   public static ImageObject FindPixMap(HandleWrapper pool, ImageHandle2 file)
   {
      // The second argument is file.ahby.ascb when ahby exists and false otherwise; the returned
      // index is then read from artu, and the as cast yields null if that entry is not an
      // ImageObject.
      int index = pool.xjz().tuw(file, file.ahby != null && file.ahby.ascb, false, true);
      return pool.xjz().artu[index] as ImageObject;
   }
   
   [Category("Settings")]
   internal static ImageObject CreateFromData(HandleWrapper pool, WebAlvetor.IG.Objects.ColorSpaceType gcs, int bits, int width, int height, byte[] buffer)
   {
      // Each setter below writes one atom into argf of the new object; the color space and bit
      // depth are stored before the data, and the dimensions after it.
      ImageObject result = new ImageObject(pool);
      result.ColorSpaceType = gcs;
      result.BitsPerComponent = bits;
      result.SetData(buffer);
      result.Width = width;
      result.Height = height;
      return result;
   }

   /// <summary>
   /// Builds a new ImageSource on every call, so callers follow each use with GC.KeepAlive(this).
   /// </summary>
   ImageSource CreateSource()
   {
      return new ImageSource(GetHandle());
   }
   
   #region Faux Properties
   
   /// <summary>
   /// Test whether the two PixMaps are the same.
   /// </summary>
   [Category("Settings")]
   [Description("Test whether the two PixMaps are the same.")]
   public bool Equals(ImageObject value)
   {
      return base.Equals(value);
   }

   /// <summary>
   /// The width of the image in pixels.
   /// </summary>
   [Category("Settings")]
   [Description("The width of the image in pixels.")]
   public int Width
   {
      // Stores the value as a NumberAtom; Height and BitsPerComponent follow the same pattern with
      // their own keys.
      set { Atom.aqkn(argf, StringTable.anny(1402962634), new NumberAtom(value)); }
   }

   /// <summary>
   /// The height of the image in pixels.
   /// </summary>
   [Category("Settings")]
   [Description("The height of the image in pixels.")]
   public int Height
   {
      set { Atom.aqkn(argf, StringTable.anny(1402962630), new NumberAtom(value)); }
   }

   /// <summary>
   /// The number of color components for each pixel.
   /// </summary>
   [Category("Settings")]
   [Description("The number of color components for each pixel.")]
   public int ComponentCount { get; }

   /// <summary>
   /// The number of bits per color component.
   /// </summary>
   [Category("Settings")]
   [Description("The number of bits per color component.")]
   public int BitsPerComponent
   {
      set { Atom.aqkn(argf, StringTable.anny(1402962659), new NumberAtom(value)); }
   }

   /// <summary>
   /// The type of color space for this image.
   /// </summary>
   [Category("Settings")]
   [Description("The type of color space for this image.")]
   public WebAlvetor.IG.Objects.ColorSpaceType ColorSpaceType
   {
      // Converts the enum through GrayConversion.anav and aqkc before storing it, so argf holds an
      // atom rather than the enum value.
      set { Atom.aqkn(argf, StringTable.anny(1402969362), Atom.aqkc(GrayConversion.anav(value))); }
   }

   /// <summary>
   /// The ColorSpace for this image.
   /// </summary>
   [Category("Settings")]
   [Description("The ColorSpace for this image.")]
   public GrayConversion ColorSpace
   {
      set
      {
         // Assigning the color space already in use returns at once, before any hak checks.
         if (Object.Equals(value, ColorSpace)) 
		    return;

         if (hak == null)
            throw IGException.Create(StringTable.anny(1402519964));

         int index;
         // A value already held by hak reuses its own index arfy; otherwise xju adds it and
         // returns the new index.
         if (hak.Contains(value)) 
			index = value.arfy;
         else index = hak.xju(value);

         // This check runs after xju, so a value with the wrong component count throws after it
         // has already been added to hak.
         if (value.asku != ComponentCount)
            throw IGException.Create(StringTable.anny(1402657779));

         CreateSource().kmx(index);
         GC.KeepAlive(this);
      }
   }

   /// <summary>
   /// Whether corrupt data should automatically be fixed.
   /// </summary>
   [Category("Settings")]
   [Description("Whether corrupt data should automatically be fixed.")]
   public bool AutoFixCorruptData
   {
      // Passes the flag straight to kmz on a new source.
      set { CreateSource().kmz(value); GC.KeepAlive(this); }
   }

   /// <summary>
   /// Whether this image is a one bit image mask.
   /// </summary>
   [Category("Settings")]
   [Description("Whether this image is a one bit image mask.")]
   public bool IsImageMask
   {
      set
      {
         // Setting the current value again returns without touching argf.
         if (IsImageMask == value)
         {
            // Nothing to do.
            return;
         }

         if (value == true)
         {
            // Turning the mask on requires no existing ImageMask and a bit depth of 1, and each
            // case throws otherwise.
            if (ImageMask != null) throw IGException.Create(StringTable.anny(1402519886));
            if (BitsPerComponent != 1) throw IGException.Create(StringTable.anny(1402519814));
            // Removes the entry under the key the ColorSpaceType setter writes, then stores a true
            // cxl atom under the mask key.
            Atom.aqkm(argf, StringTable.anny(1402969362));
            Atom.aqkn(argf, StringTable.anny(1402955423), new cxl(true));
         }
         else
         {
            // Turning the mask off reverses this: the mask key is removed and a StringAtom is
            // stored again under the color-space key.
            Atom.aqkm(argf, StringTable.anny(1402955423));
            Atom.aqkn(argf, StringTable.anny(1402969362), new StringAtom(StringTable.anny(1402984693)));
         }
      }
   }

   /// <summary>
   /// Any one bit image mask associated with this image.
   /// </summary>
   [Category("Settings")]
   [Description("Any one bit image mask associated with this image.")]
   public ImageObject ImageMask
   {
      // Reads the atom from argf and resolves it through hbg; the setter instead goes through hbw
      // with a key from a different StringTable entry.
      get { return hbg(Atom.aqkl(argf, StringTable.anny(1402984551))) as ImageObject; }
      set { hbw(StringTable.anny(1402521300), value); }
   }

   /// <summary>
   /// Any soft image mask associated with this image.
   /// </summary>
   [Category("Settings")]
   [Description("Any soft image mask associated with this image.")]
   public ImageObject SoftMask
   {
      // Works like ImageMask, with its own pair of keys.
      get { return hbg(Atom.aqkl(argf, StringTable.anny(1402984514))) as ImageObject; }
      set { hbw(StringTable.anny(1402521248), value); }
   }
   
   /// <summary>
   /// Any matte associated with this soft mask.
   /// </summary>
   [Category("Settings")]
   [Description("Any matte associated with this soft mask.")]
   public AtomConverter Matte
   {
      // The getter resolves through hbe, while the setter writes the given value into argf
      // directly.
      get { return hbe(Atom.aqkl(argf, StringTable.anny(1402955432))) as AtomConverter; }
      set { Atom.aqkn(argf, StringTable.anny(1402955432), value); }
   }
   
   #endregion

   [Category("Settings")]
   public void SetNumber(double value)
   {
      // These three public methods pass their argument, or nothing, to the source and keep the
      // object alive.
      CreateSource().knd(value);
      GC.KeepAlive(this);
   }

   [Category("Settings")]
   public void SetName(string key)
   {
      CreateSource().kne(key);
      GC.KeepAlive(this);
   }

   [Category("Settings")]
   public void Reset()
   {
      CreateSource().knf();
      GC.KeepAlive(this);
   }

   [Category("Settings")]
   public void ApplyPendingState()
   {
      // Requires hak and passes argg.trz to kni.
      if (hak == null)
         throw IGException.Create(StringTable.anny(1402519964));

      CreateSource().kni(argg.trz);
      GC.KeepAlive(this);
   }

   [Category("Settings")]
   public void Embed(GrayConversion value)
   {
      // Both public overloads pass force1Bit as false; only the internal overload can set it.
      Embed(value, null, false);
   }

   [Category("Settings")]
   public void Embed(GrayConversion value, RenderingIntent stackMethod)
   {
      Embed(value, stackMethod, false);
   }
   
   internal void Embed(GrayConversion value, RenderingIntent? stackMethod, bool force1Bit)
   {
      if (hak == null)
         throw IGException.Create(StringTable.anny(1402519964));

      // A null stackMethod is passed as -1, otherwise its integer value.
      ImageGlueUtilities.WriteImageXObject(CreateSource(), hak.xjb, hak.xjz().trz, value.haj, stackMethod == null ? -1 : (int)stackMethod, force1Bit);
      GC.KeepAlive(this);
   }

   internal void SetTag(string value, int type, bool replace)
   {
      // Uses hak without a null check, so a missing hak throws NullReferenceException here.
      CreateSource().knm(hak.xjz().trz, value, type, replace);
      GC.KeepAlive(this);
   }

   internal void SetDecode(int[] remap, int[] translate)
   {
      // Skips the call only when both arrays have the same length and equal elements: remap {0,1}
      // with translate {0,1} returns early, {0,1} with {1,0} reaches knn, and two empty arrays
      // also return early.
      if (remap.Length == translate.Length)
      {
         bool identity = true;
         
         for (int index = 0; index < remap.Length; index ++)
         {
            identity = remap[index] == translate[index];

            if (identity == false) break;
         }
         
         if (identity == true) return;
      }
      // Arrays of different lengths always reach knn without being compared.
      CreateSource().knn(hak.xjz().trz, remap, translate);
      GC.KeepAlive(this);
   }

   /// <summary>
   /// Converts a PixMap to a Bitmap.
   /// </summary>
   [Category("Settings")]
   public Bitmap ToBitmap()
   {
      if (hak == null)
         throw IGException.Create(StringTable.anny(1402519964));

      // Requires hak and builds the bitmap through ImageGlueUtilities from a new source.
      Bitmap result = ImageGlueUtilities.CreateBitmap(CreateSource(), hak.xjb, hak.xjz().trz);
      GC.KeepAlive(this);
      return result;
   }

   /// <summary>
   /// Converts a Bitmap to a PixMap, optionally converting the Alpha channel to a soft mask if present.
   /// </summary>
   [Category("Settings")]
   public void SetFromBitmap(Bitmap value, bool addMask)
   {
      // The non-short-circuit & still means the throw happens only when hak is null and a mask was
      // asked for.
      if (hak == null & addMask)
         throw IGException.Create(StringTable.anny(1402521277));

      // Going by the offsets passed to SetDataRange, the buffer holds 16 leading bytes, then three
      // bytes per pixel of color, then one byte per pixel of alpha; for a 10 by 20 bitmap offset
      // is 200, the color data spans 600 bytes from index 16, and the alpha data spans 200 bytes
      // from index 616.
      byte[] buffer = el.fov(value);
      int offset = value.Width * value.Height;

      SetDataRange(buffer, 16, offset * 3);

      // The image is then declared 8-bit DeviceRGB regardless of the bitmap's own pixel format.
      Width = value.Width;
      Height = value.Height;
      BitsPerComponent = 8;
      ColorSpaceType = WebAlvetor.IG.Objects.ColorSpaceType.DeviceRGB;

      if (addMask == true)
      {
         // The mask is created in hak, stored as 8-bit DeviceGray with the same dimensions, and
         // attached as SoftMask.
         ImageObject mask = new ImageObject(hak);
         mask.SetDataRange(buffer, 16 + offset * 3, offset);
         mask.Width = value.Width;
         mask.Height = value.Height;
         mask.BitsPerComponent = 8;
         mask.ColorSpaceType = WebAlvetor.IG.Objects.ColorSpaceType.DeviceGray;
         SoftMask = mask;
      }
   }

   internal string GetImageInfo(NativeContext pdf, ImageLabel option, bool ensurePdfCompatible, RenderingIntent intent, ArgbColor? specificColor,           
      out int width, out int height, out bool is64BitColor, out bool is32BitColor, out IntPtr scanLine1, out IntPtr scanLine2, out int stride, out bool hasSoftMask, out bool hasTrueTranslucency)
   {
      // ensurePdfCompatible becomes the flag value 1024 or 0, and intent is passed as its integer
      // value.
      string result = ImageGlueUtilities.QueryImageInfo(pdf.haj, option, haj, ensurePdfCompatible ? 1024 : 0, (int)intent, specificColor, out width, out height, out is64BitColor, out is32BitColor, out scanLine1, out scanLine2, 
         out stride, out hasSoftMask, out hasTrueTranslucency);
      // Both this and pdf are kept alive, since the call used pdf.haj as well as this object's
      // haj.
      GC.KeepAlive(this);
      GC.KeepAlive(pdf);
      return result;
   }

   void Prepare(bool doSoftMasks)
   {
      // Requires hak and passes doSoftMasks through to knj.
      if (hak == null)
         throw IGException.Create(StringTable.anny(1402519964));

      CreateSource().knj(argg.trz, doSoftMasks);
      GC.KeepAlive(this);
   }

   [Category("Settings")]
   public void SetCompression(int amount)
   {
      if (hak == null)
         throw IGException.Create(StringTable.anny(1402519964));

      // Requires hak and passes argg.trz with the amount to knk.
      CreateSource().knk(argg.trz, amount);
      GC.KeepAlive(this);
   }

   [Category("Settings")]
   public void SetPlacement(int amount, int bias)
   {
      // The shorter overloads fill in default(ImageFlags) and useArrayAlpha false.
      SetPlacement(amount, bias, default(ImageFlags));
   }
   
   [Category("Settings")]
   public void SetPlacement(int amount, int bias, ImageFlags color)
   {
      SetPlacement(amount, bias, color, false);
   }
   
   [Category("Settings")]
   public void SetPlacement(int amount, int bias, ImageFlags color, bool useArrayAlpha)
   {
      if (hak == null)
         throw IGException.Create(StringTable.anny(1402519964));

      // The flags are cast to int before being passed to knl.
      CreateSource().knl(argg.trz, amount, bias, (int) color, useArrayAlpha);
      GC.KeepAlive(this);
   }

   [Category("Settings")]
   public void SetFrame(int rgba)
   {
      // These four methods pass their argument, or nothing, straight to a new source and keep the
      // object alive.
      CreateSource().kno(rgba);
      GC.KeepAlive(this);
   }

   [Category("Settings")]
   public void Commit()
   {
      CreateSource().knp();
      GC.KeepAlive(this);
   }

   [Category("Settings")]
   public void SetFlags(int rgb)
   {
      CreateSource().knq(rgb);
      GC.KeepAlive(this);
   }

   [Category("Settings")]
   public void Restore()
   {
      CreateSource().knr();
      GC.KeepAlive(this);
   }

   public void Rotate(int amount)
   {
      // Normalizes into 0 to 359: -90 becomes (-90 + 360) % 360 = 270, -450 also becomes 270, and
      // 450 becomes 90.
      amount = amount < 0 ? (amount % 360 + 360) % 360 : amount % 360;

      switch (amount)
      {
         case 90:
            CreateSource().kns(argg.trz);
            break;
         case 180:
            // 180 degrees is done as a horizontal plus a vertical flip, which also turns the masks.
            Flip(true, true);
            GC.KeepAlive(this);
            return;
         case 270:
            CreateSource().knt(argg.trz);
            break;
         case 0:
            break;
         // Any angle that is not a multiple of 90 after normalizing, such as 45, throws
         // ArgumentOutOfRangeException.
         default:
            throw new ArgumentOutOfRangeException(StringTable.anny(1402521164));
      }
      
      // The masks are turned by the same normalized angle; for 0 they are only visited
      // recursively, and the 180 case never reaches here because Flip already handled them.
      if (SoftMask != null) SoftMask.Rotate(amount);
      if (ImageMask != null) ImageMask.Rotate(amount);

       GC.KeepAlive(this);
   }
   
   public void Flip(bool horizontal, bool vertically)
   {
      // Horizontal runs before vertical, and each mask receives the same pair of flags
      // recursively.
      if (horizontal) CreateSource().knu(argg.trz);
      if (vertically) CreateSource().knv(argg.trz);
      
      if (SoftMask != null) SoftMask.Flip(horizontal, vertically);
      if (ImageMask != null) ImageMask.Flip(horizontal, vertically);

       GC.KeepAlive(this);
   }

   public void Save(string path)
   {
      // With a null stream, SaveCore writes to path.
      SaveCore(null, path);
   }

   public void Save(Stream stream, string path)
   {
      // The stream overload rejects a null stream but still passes path, which the fallback uses
      // to choose the image format.
      if (stream == null)
         throw new ArgumentNullException(StringTable.anny(1402521159));

      SaveCore(stream, path);
   }

   internal void SaveCore(Stream stream, string path)
   {
      // Takes a snapshot of the document settings changed below, so the finally block can put them
      // back whatever happens.
      PdfDocument scan = argg;
      string summary = scan.artd.asfg;
      int quality = scan.arsv;
      double xRes = scan.artx.aryr;
      double yRes = scan.artx.arys;
      PdfColorSpace.ColorSpaceType colorSpace = scan.artx.aryt;
      int bits = scan.artx.aryu;
      int slot = scan.tue();

      try
      {
         // Points the document at a slot from tue, sizes the area to this image and hands the
         // image to tum before exporting.
         scan.arsv = slot;
         scan.artd.afnf(0, 0, Width, Height);
         scan.tum(this);
         scan.artx.aryq = 72;

         WebAlvetor.IG.Objects.ColorSpaceType cs = ColorSpaceType;
         // An ICCBased image is mapped by the type of its underlying space, taken from
         // ColorSpace.asla.arfx.
         if (cs == WebAlvetor.IG.Objects.ColorSpaceType.ICCBased)
            cs = ColorSpace.asla.arfx;

         // CalGray and DeviceGray map to Gray, Lab to Lab, DeviceCMYK to Cmyk, and every other
         // type to Rgb.
         switch (cs)
         {
            case WebAlvetor.IG.Objects.ColorSpaceType.CalGray:
            case WebAlvetor.IG.Objects.ColorSpaceType.DeviceGray:
               scan.artx.aryt = PdfColorSpace.ColorSpaceType.Gray; break;
            case WebAlvetor.IG.Objects.ColorSpaceType.Lab:
               scan.artx.aryt = PdfColorSpace.ColorSpaceType.Lab; break;
            case WebAlvetor.IG.Objects.ColorSpaceType.DeviceCMYK:
               scan.artx.aryt = PdfColorSpace.ColorSpaceType.Cmyk; break;
            default:
               scan.artx.aryt = PdfColorSpace.ColorSpaceType.Rgb; break;
         }

         scan.artx.aryu = BitsPerComponent;
         // The second argument tells zpu whether a stream was given.
         scan.artx.zpu(path, stream != null, stream, true);
      }
      catch (Exception phase1)
      {
         // If the export throws, the image is converted to a Bitmap and saved in the format el.fox
         // derives from path, to the stream when one is given.
         try
         {
            using (Bitmap bitmap = ToBitmap())
            {
               ImageFormat format = el.fox(path);

               if (stream == null)
               {
                  bitmap.Save(path, format);
               }
               else
               {
                  bitmap.Save(stream, format);
               }
            }
         }
         catch (Exception phase2)
         {
            // When the fallback fails too, both exceptions are thrown together in one
            // AggregateException.
            throw new AggregateException(StringTable.anny(1402521170), phase1, phase2);
         }
      }
      finally
      {
         // Releases the slot and restores the snapshotted settings whether the export, the
         // fallback or neither succeeded.
         scan.egy(slot);

         scan.artd.asfg = summary;
         scan.arsv = quality;
         scan.artx.aryr = xRes;
         scan.artx.arys = yRes;
         scan.artx.aryt = colorSpace;
         scan.artx.aryu = bits;
      }
   }
}
