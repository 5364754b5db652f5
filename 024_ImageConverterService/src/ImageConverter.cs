/*
 * Reads, converts and edits image files on disk: it reports format facts and IPTC/Exif metadata,
 * writes IPTC into JPEG files, converts formats with resizing and aspect-ratio cropping, flips,
 * mirrors, crops and rotates, runs Leadtools raster effects, reduces colours and applies logo or
 * watermark masks. Most edits load the source as an XImage, draw it onto a transparent Canvas,
 * apply the scope's mask, and save through an XExport built by GetExportParameters. Supported IPTC
 * records are copied into the output only when PreserveIPTC is on and the file is JPEG.
 * ConvertImage wraps PerformImageConversion with before and after events that may rewrite paths or
 * take over the conversion, and all settings come from the DataFactory property.
 */
using System;
using System.Drawing;
using System.IO;
using System.Collections.Generic;
using Leadtools;
using Beldavia;
using Beldavia.Drawing;
using Beldavia.Xml;
using Beldavia.Xml.Serialization;
using WebAlvetor.ImageGlue7;
using ImageStoreNET.CMS;
using ImageStoreNET.CMS.Data;
using ImageStoreNET.Classes.Data;
using ImageStoreNET.Classes.Interfaces;
using ImageStoreNET.Classes.Handlers;
using ImageStoreNET.Classes.Util;
using ImageConverterService.ImageEffects;

namespace ImageConverterService
{
    /// <summary>
    /// The ImageConverter class implements the IImageConverter interface and
    /// provides a host for hosting the image conversion backend service.
    /// </summary>
    public class ImageConverter : IImageConverter
    {
        #region Static Fields and Properties

        /// <summary>
        /// Shared logger for all instances. Some calls check IsDebugEnabled, IsInfoEnabled or
        /// IsWarnEnabled first, so their message string is only built when that level is on.
        /// </summary>
        static readonly log4net.ILog Log = log4net.LogManager.GetLogger(
            typeof(ImageConverter));

        #endregion


        #region Auto Properties

        /// <summary>
        /// Supplies every setting the methods use: PreserveIPTC, default compression quality, mask
        /// and watermark settings, ICC options, temp-file helpers and the conversion event factory.
        /// Values are read through it at each call rather than cached in this class.
        /// </summary>
        DataFactory DataFactory { get; set; }

        #endregion


        #region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
        public ImageConverter()
        {
            // Uses the process-wide DataFactory.Instance, so all converters built this way read
            // the same configuration.
            DataFactory = DataFactory.Instance;
        }

		/// <summary>
		/// Constructor
		/// </summary>
        public ImageConverter(DataFactory dataFactory)
        {
            // Stores the given factory as is; passing null leaves the property null.
            DataFactory = dataFactory;
        }

        #endregion

        #region Methods

        #region IImageConverter Implementation

        /// <summary>
       /// Get ImageGlue version
       /// </summary>
       public VersionData GetImageGlueVersion()
       {
           VersionData versionData = new VersionData();
           // Wraps the library version from XSettings.Version as a string in a new VersionData.
           versionData.Version = XSettings.Version.ToString();

           return versionData;
       }

        /// <summary>
        /// Get ImageGlue QuickTime version
        /// </summary>
        public VersionData GetQuickTimeVersion()
        {
            VersionData versionData = new VersionData();
            // XSettings.QuickTime is assigned without ToString, unlike the version in
            // GetImageGlueVersion.
            versionData.Version = XSettings.QuickTime;

            return versionData;
        }

        /// <summary>
        /// Load image format information.
        /// </summary>
        public DataObjectFormatInformation LoadDataObjectFormatInformation(string fullFilename)
        {
            Log.Debug("fullFilename = " + fullFilename);

            FileInfo sourceFile = new FileInfo(fullFilename);

            if (!sourceFile.Exists)
            {
                // FileInfo caches the file's state from when it was created; Refresh re-reads it,
                // so a file that appeared just after construction is still found before giving up.
                sourceFile.Refresh();

                if (!sourceFile.Exists)
                {
                    Log.Debug("File not found: " + fullFilename);
                    // A missing file yields null, while a file that exists but fails to load
                    // yields a partly filled object, so callers must tell these two cases apart.
                    return null;
                }
            }

            DataObjectFormatInformation fi = new DataObjectFormatInformation();
            XImage image = null;
            try
            {
                // The inner catch logs a warning and swallows any load error. Fields set before
                // the failure (size, extension, name) stay filled, and Drawable is only set to
                // true after a successful load.
                try
                {
                    fi.FileSize = sourceFile.Length;
                    if (sourceFile.Extension != null)
                    {
                        // Upper-cases the extension and drops everything up to the last dot, e.g.
                        // ".jpg" becomes ".JPG" and then "JPG".
                        fi.Extension = sourceFile.Extension.ToUpper();
                        if (fi.Extension.IndexOf(".") > -1)
                            fi.Extension = fi.Extension.Substring(fi.Extension.LastIndexOf(".") + 1);
                    }
                    else
                    {
                        fi.Extension = "UNKNOWN";
                    }
                    fi.Filename = sourceFile.Name;

                    image = XImage.FromFile(sourceFile.FullName);

                    // Format is the library's type name in upper case, or null when the library
                    // reports no type.
                    fi.Format = image.Type != null ? image.Type.ToUpper() : null;
                    fi.Drawable = true;
                    // ColorSpace holds the ColorSpaceType member name; a numeric value with no
                    // matching member gives null from Enum.GetName.
                    fi.ColorSpace = Enum.GetName(typeof(ColorSpaceType), image.ColorSpace);
                    fi.Width = image.Width;
                    fi.Height = image.Height;
                    fi.Depth = image.Depth.ToString();
                    // Only the horizontal resolution is kept, rounded to whole DPI, e.g. 71.6
                    // becomes 72.
                    fi.Resolution = (int)Math.Round(image.HRes, 0);

                    fi.ContainsColorProfile = image.HasColorProfile;
                }
                catch (Exception ex)
                {
                    Log.WarnFormat("Error loading DataObjectFormatInformation: {0}", ex.Message);
                }
            }
            finally
            {
                // Disposes the loaded image whether or not reading succeeded.
                if (image != null)
                {
                    image.Dispose();
                }
            }

            Log.Debug("Return fi = " + fi);
            return fi;
        }

        /// <summary>
        /// Get the IPTC and Exif data for an image
        /// </summary>
        public XMLSerializableDictionary GetImageIPTCandExifData(string fullFilename)
        {
            // IPTC and Exif values go into one dictionary keyed by record name. Both passes share
            // it, so an IPTC record and an Exif record with the same name end up joined in one
            // entry.
            XMLSerializableDictionary dict = new XMLSerializableDictionary();

            XImage image = null;

            try
            {
                image = XImage.FromFile(fullFilename, new XImageLoadOptions { ReadIPTC = true, ReadExif = true });

                if (image.IPTC != null)
                {
                    foreach (IPTCRecord record in image.IPTC)
                    {
                        string name = record.Name.Trim();
                        // Null text becomes empty, so Trim and the character replacement below
                        // never receive null.
                        string value = (record.Text ?? "").Trim();

                        value = ConvertAnsiChars(value);

                        // Empty names and the RECORD VERSION entry are skipped; the name check is
                        // case-insensitive.
                        if (!string.IsNullOrEmpty(name) && !name.ToUpper().Equals("RECORD VERSION"))
                        {
                            // The indexer is used as a lookup that returns null for an absent key.
                            // The first occurrence is always stored, even with an empty value.
                            // Later ones are appended after a semicolon only when non-empty, e.g.
                            // Keyword values "sea", "" and "sun" give "sea;sun".
                            if (dict[name] == null)
                            {
                                dict.Add(name, value);
                            }
                            else if (value.Length > 0)
                            {
                                dict[name] = dict[name] + ";" + value;
                            }
                        }
                    }
                }

                if (image.Exif != null)
                {
                    foreach (ExifRecord record in image.Exif)
                    {
                        string name = record.Name;
                        string value;

                        // Exif records with no name or no value are skipped entirely.
                        if (name == null)
                        {
                            continue;
                        }

                        value = record.Value;

                        if (value == null)
                        {
                            continue;
                        }

                        value = ConvertAnsiChars(value);

                        // Unlike the IPTC pass, repeated Exif names are joined even when the value
                        // is empty, so "a" followed by "" gives "a;".
                        if (dict[name] == null)
                        {
                            dict.Add(name, value);
                        }
                        else
                        {
                            dict[name] = dict[name] + ";" + value;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Debug(String.Format("GetImageIPTCData failed. Error reading file: {0}.",
                    fullFilename), e);
                // Any failure, including a missing file, discards the entries already collected
                // and returns null rather than a partial dictionary.
                dict = null;
            }
            finally
            {
                if (image != null)
                {
                    image.Dispose();
                }
            }

            return dict;
        }

        /// <summary>
        /// Update image IPTC data.
        /// </summary>
        public bool UpdateImageIPTCData(string fullFilename, XMLSerializableDictionary keyValueList)
        {
            bool result = false;

            if (Log.IsDebugEnabled)
            {
                Log.Debug("Called with file=" + fullFilename + ", number of KeyValues in list " + keyValueList.Count);
            }

            XImage image = null;
            try
            {
                image = XImage.FromFile(fullFilename, new XImageLoadOptions { ReadExif = true, ReadIPTC = true });

                // The type must match on both the library's type name and the file extension. Only
                // JPEG passes IsIptcSupported, so any other file returns false and is left
                // untouched.
                ImageTypes fileType = GetImageType(image.Type, new FileInfo(fullFilename).Extension);
                if (!IsIptcSupported(fileType))
                {
                    if (Log.IsDebugEnabled)
                    {
                        Log.Debug("Unsupported file type : " + image.Type + " ignoring");
                    }
                    return false;
                }

                foreach (XMLSerializableDictionaryItem item in keyValueList)
                {
                    // Keys outside the IsIptcFieldSupported whitelist are logged at info level and
                    // dropped. Accepted keys are written into the image's IPTC collection with the
                    // given text.
                    if (IsIptcFieldSupported(item.Key) == true)
                    {
                        image.IPTC.Add(item.Key, true).Text = item.Value;
                        if (Log.IsDebugEnabled)
                        {
                            Log.Debug("IPTC updated \"" + item.Key + "\" = " + item.Value);
                        }
                    }
                    else if (Log.IsInfoEnabled)
                    {
                        Log.Info("Unsupported IPTC key not saved \"" + item.Key + "\" = " + item.Value);
                    }
                }

                //Save only if anything was set
                if (image.IPTC.Count > 0)
                {
                    if (Log.IsDebugEnabled)
                    {
                        Log.Debug("Saving changes!");
                    }
                    // Count also includes records read from the file, so the block is embedded
                    // whenever the file already had IPTC, even if every new key was rejected.
                    // Embed writes to the same path the image was loaded from.
                    image.IPTC.Embed(fullFilename);
                    result = true;
                }
            }
            catch (Exception e)
            { 
                // Errors are logged and reported as a false result; nothing is rethrown.
                Log.Error("Error updating IPTC data", e);
            }
            finally
            {
                if (image != null)
                {
                    image.Dispose();
                }
            }

            if (Log.IsDebugEnabled)
            {
                Log.Debug("Done " + result);
            }

            return result;
        }

        /// <summary>
        /// Gets the ImageGlue reognized name for the image file in question.
        /// </summary>
        /// <param name="fullFilename">The full path to the file.</param>
        /// <returns>The type of file, or null if the file does not exist or the file type cannot be determined.</returns>
        public string GetImageGlueFormat(string fullFilename)
        {
            // A missing file returns null without calling the library.
            if (!File.Exists(fullFilename))
            {
                return null;
            }

            XImage image = null;

            try
            {
                image = XImage.FromFile(fullFilename);

                // Null, empty or whitespace-only type names all count as undetermined; a usable
                // name is returned untrimmed.
                if (string.IsNullOrEmpty(image.Type))
                    return null;

                if (image.Type.Trim().Length == 0)
                    return null;

                return image.Type;
            }
            catch (Exception e)
            {
                if (Log.IsWarnEnabled)
                {
                    Log.Warn(string.Format("ImageGlue throw an exception when trying to resolve format of file: {0}", fullFilename), e);
                }

                // Load errors are logged as warnings and mapped to null, matching the not-found
                // case.
                return null;
            }
            finally
            {
                if (image != null)
                {
                    image.Dispose();
                }
            }
        }

        /// <summary>
        /// Performs the image effect.
        /// </summary>
        public string ApplyImageEffect(string effect, string settings, string fullFilename, string tempFilename)
        {
            // Leadtools codecs are started here and shut down in the finally block, so each call
            // pairs one Startup with one Shutdown even when parsing or the effect throws.
            Leadtools.Codecs.RasterCodecs.Startup();
            Leadtools.Codecs.RasterCodecs codecs = null;
            RasterImage image = null;

            try
            {
                codecs = new Leadtools.Codecs.RasterCodecs();
                // With PreserveIPTC on, tags and comments are read on load and written on save, so
                // metadata survives the round trip through the raster image.
                if (DataFactory.PreserveIPTC == true)
                {
                    codecs.Options.Load.Tags = true;
                    codecs.Options.Save.Tags = true;
                    codecs.Options.Load.Comments = true;
                    codecs.Options.Save.Comments = true;
                }
                // Alpha initialisation is switched on for both load and save in every case,
                // independent of PreserveIPTC.
                codecs.Options.Load.InitAlpha = true;
                codecs.Options.Save.InitAlpha = true;

                image = codecs.Load(fullFilename);

                Leadtools.ImageProcessing.RasterCommand command;

                // The effect name is matched case-insensitively. Any other name throws
                // NotImplementedException after the image has already been loaded.
                switch (effect.ToLower())
                {
                    case "unsharp mask":

                        //radius=1|amount=150|threshold=5
                        string[] s = settings.Split('|');
                        // Settings are read by position, not by key: the first part is radius, the
                        // second amount and the third threshold. Only the text after each '=' is
                        // used.
                        string sRadius = s[0].Substring(s[0].IndexOf("=") + 1);
                        // The radius is scaled by ten and truncated when the command is built
                        // below, so radius=1 becomes 10 and radius=0.55 becomes 5.
                        double radius = ImageUtil.ParseDouble(sRadius);

                        // Amount and threshold reach the command as integers unchanged;
                        // non-numeric text makes int.Parse throw.
                        int amount = int.Parse(s[1].Substring(s[1].IndexOf("=") + 1));
                        int threshold = int.Parse(s[2].Substring(s[2].IndexOf("=") + 1));

                        //UnsharpCommand deprecated, use UnsharpMaskCommand instead
                        command = new Leadtools.ImageProcessing.Effects.UnsharpMaskCommand(amount,(int)(radius*10),threshold,Leadtools.ImageProcessing.Effects.UnsharpMaskCommandColorType.Rgb);
                        
                        break;

                    case "brightness":

                        //brightness=100
                        int brightness = int.Parse(settings.Substring(settings.IndexOf("=") + 1));
                        // The setting is multiplied by ten before it reaches the command, so
                        // brightness=100 passes 1000 and brightness=-5 passes -50.
                        command = new Leadtools.ImageProcessing.Color.ChangeIntensityCommand(brightness*10);

                        break;

                    case "contrast":

                        //contrast=100
                        int contrast = int.Parse(settings.Substring(settings.IndexOf("=") + 1));
                        // Uses the same scaling as brightness, so contrast=20 passes 200.
                        command = new Leadtools.ImageProcessing.Color.ChangeContrastCommand(contrast*10);
                        break;

                    case "autolevels":

                        // Auto levels ignores the settings string entirely.
                        command = new Leadtools.ImageProcessing.Color.AutoColorLevelCommand(
                            Leadtools.ImageProcessing.Color.AutoColorLevelCommandType.Level,
                            Leadtools.ImageProcessing.Color.AutoColorLevelCommandFlags.None);
                        break;

                    default:
                        throw new NotImplementedException();
                }

                // The chosen command modifies the loaded image in place.
                command.Run(image);

                RasterImageFormat format = image.OriginalFormat; // We use the original format to save the image
                // The image is saved in the format it was loaded from, with its current bit depth,
                // so the output type follows the input file and not tempFilename's extension.
                // ApplyUnsharpMask passes the same path for input and output, so there the result
                // overwrites the source.
                codecs.Save(image, tempFilename, format, image.BitsPerPixel);
               
            }
            finally
            {
                if (image != null)
                {
                    image.Dispose();
                }

                if (codecs != null)
                {
                    codecs.Dispose();
                }

                Leadtools.Codecs.RasterCodecs.Shutdown();
            }

            // Returns the full temp path as given, unlike the other editing methods, which return
            // only a file name.
            return tempFilename;
        }    
        
        /// <summary>
        /// Runs a list of effect objects on one raster image and writes the result back over the
        /// same file. PerformImageConversion calls it after the converted file has been saved.
        /// </summary>
        private void ApplyCustomImageEffects(FileInfo file,  List<ImageEffect> imageEffectsList)
        {
            // Null or empty lists return before Leadtools is started, so no codec startup happens.
            if ((imageEffectsList == null) || (imageEffectsList.Count == 0))
            {
                return;
            }

            Leadtools.Codecs.RasterCodecs.Startup();
            Leadtools.Codecs.RasterCodecs codecs = null;
            RasterImage rasterImage = null;

            try
            {
                codecs = new Leadtools.Codecs.RasterCodecs();
                // Uses the same codec option setup as ApplyImageEffect, so metadata and alpha are
                // handled the same way on both paths.
                if (DataFactory.PreserveIPTC == true)
                {
                    codecs.Options.Load.Tags = true;
                    codecs.Options.Save.Tags = true;
                    codecs.Options.Load.Comments = true;
                    codecs.Options.Save.Comments = true;
                }
                codecs.Options.Load.InitAlpha = true;
                codecs.Options.Save.InitAlpha = true;
                rasterImage = codecs.Load(file.FullName);

                foreach (ImageEffect imageEffect in imageEffectsList)
                {
                    // Effects are applied in list order to the same image. Entries whose Effect is
                    // not an IRasterImageEffect are skipped silently.
                    var v = imageEffect.Effect as IRasterImageEffect;

                    if (v != null)
                    {
                        v.ApplyEffect(rasterImage, codecs);                        
                    }
                }

                RasterImageFormat format = rasterImage.OriginalFormat; // We use the original format to save the image
                // Overwrites the input file, keeping its original format and bit depth.
                codecs.Save(rasterImage, file.FullName, format, rasterImage.BitsPerPixel);

            }
            finally
            {
                if (rasterImage != null)
                {
                    rasterImage.Dispose();
                }

                if (codecs != null)
                {
                    codecs.Dispose();
                }

                Leadtools.Codecs.RasterCodecs.Shutdown();
            }

        }

        /// <summary>
        /// Performs an image manipulation on the image specified in the fullFilename argument.
        /// </summary>
        public string ImageManipulation(string effect, string parameters, string fullFilename, string tempFilename, ImageScopes scope)
        {
            Log.Debug(string.Format("fullFilename = {0}, tempFilename = {1}, effect = {2}, parameters = {3}, scope = {4}", fullFilename, tempFilename, effect, parameters, scope));

            Canvas graphic = null;
            XImage image = null;
            
            try
            {
                FileInfo source = new FileInfo(fullFilename);
                FileInfo target = new FileInfo(tempFilename);
                                
                // Every manipulation draws the source onto a fresh transparent canvas with a
                // transform, applies the scope's mask, then saves the result to tempFilename.
                graphic = new Canvas(new XColor(Color.Transparent));
                // Exif and IPTC are read only when PreserveIPTC is on, because they are used only
                // for copying IPTC into the output further down.
                image = XImage.FromFile(fullFilename, new XImageLoadOptions { ReadExif = DataFactory.PreserveIPTC, ReadIPTC = DataFactory.PreserveIPTC});
               
                // Parameters are key=value pairs separated by commas, e.g.
                // "X1=10,Y1=20,X2=110,Y2=70" or "Angle=90,Quality=80".
                HashtableString param = HashtableString.Parse(parameters, "=", ",");
                // Transparency is kept only for GIF, PNG and TIFF files with an alpha pixel
                // format, as decided by IsTransparencySupported.
                DrawOptions format = new DrawOptions { Transparency = IsTransparencySupported(image.Type, fullFilename) };
                // Stays empty except for CROP, where it limits the area GetExportParameters
                // searches for a transparent GIF pixel.
                Rectangle cropRect = Rectangle.Empty;
                                
                // Effect names are compared in upper case, so "flip" and "Flip" both match.
                switch (effect.ToUpper())
                {
                    case "FLIP":                        
                        // Scaling y by -1 turns the picture upside down above the origin, and the
                        // translate by the image height moves it back into the visible area.
                        format.Transform.Magnify(1, -1);
                        format.Transform.Translate(0, image.Height);
                        graphic.DrawImage(image, format);                        
                        break;

                    case "MIRROR":
                        // Mirror is the horizontal counterpart: x is scaled by -1 and then shifted
                        // back by the image width.
                        format.Transform.Magnify(-1, 1);
                        format.Transform.Translate(image.Width, 0);
                        graphic.DrawImage(image, format);                       
                        break;

                    case "CROP":
                        int X1, Y1, X2, Y2;
                        // All four corners are needed; non-numeric values make int.Parse throw,
                        // and the catch below logs and rethrows the error.
                        X1 = int.Parse(param["X1"]);
                        Y1 = int.Parse(param["Y1"]);
                        X2 = int.Parse(param["X2"]);
                        Y2 = int.Parse(param["Y2"]);

                        // X2 and Y2 are the far corner, so the size is the difference: X1=10,
                        // X2=110, Y1=20, Y2=70 give a 100 by 50 selection.
                        format.Selection = new XRect(X1, Y1, X2 - X1, Y2 - Y1);
                        cropRect = new Rectangle(X1, Y1, X2 - X1, Y2 - Y1);
                        graphic.Width = format.Selection.Width;
                        graphic.Height = format.Selection.Height;
                        // The canvas is sized to the selection and the image is drawn at (-X1,
                        // -Y1), so the selection's top-left corner lands at the canvas origin.
                        graphic.DrawImage(image, new XPoint(-X1, -Y1), format);                        
                        break;

                    case "SCALEANDCROP":
                        X1 = int.Parse(param["X1"]);
                        Y1 = int.Parse(param["Y1"]);
                        X2 = int.Parse(param["X2"]);
                        Y2 = int.Parse(param["Y2"]);
                        int width = int.Parse(param["W"]);
                        int height = int.Parse(param["H"]);

                        int restoreWidth = X2 - X1;
                        int restoreHeight = Y2 - Y1;
                        // The scale factors map the chosen region onto the requested output size,
                        // e.g. a 400-pixel-wide region with W=200 gives FX=0.5.
                        double FX = (1.0 * width) / restoreWidth;
                        double FY = (1.0 * height) / restoreHeight;

                        // The canvas takes the final W by H size. ScaleAndCropImage uses this case
                        // to crop to an aspect ratio and resize in a single draw.
                        graphic.Width = width;
                        graphic.Height = height;
                       
                        format.Transform.Magnify(FX, FY);
                        graphic.DrawImage(image, new XPoint(-X1, -Y1), format);                       
                        break;

                    case "ROTATE":
                        // The angle is reduced modulo 360 and then truncated to a multiple of 90
                        // by integer division. So 100 gives 90, 450 gives 90 and -100 gives -90,
                        // while 45 gives 0, which rotates nothing and matches no translate case.
                        int angle = int.Parse(param["Angle"]) % 360;
                        int scalar = angle / 90;
                        int rotAngle = scalar * 90;

                        format.Transform.Rotate(rotAngle);
                        // After the rotation about the origin, the picture lies partly at negative
                        // coordinates. Each case shifts it back by the original dimension that now
                        // spans that axis, e.g. 90 and -270 shift x by the original height.
                        switch (rotAngle)
                        {
                            case 90:
                            case -270:
                                format.Transform.Translate(image.Height, 0);
                                break;

                            case 180:
                            case -180:
                                // A 180 degree turn keeps the Width x Height footprint, so the
                                // x shift uses Width and the y shift uses Height.
                                format.Transform.Translate(image.Width, image.Height);
                                break;

                            case 270:
                            case -90:
                                // For 270 and -90 the shift is along y, by the original width.
                                format.Transform.Translate(0, image.Width);
                                break;
                        }

                        graphic.DrawImage(image, format);                        
                        break;
                }

                // The mask runs after the edit, so it is placed on the final image size.
                ApplyImageMask(graphic, scope);
                
                // Export settings follow the detected type of the source file; an unrecognised
                // type gets default quality settings only.
                XExport propertys = GetExportParameters(GetImageType(image.Type, source.Extension), source.FullName, cropRect);

                if (param["Quality"] != null)
                {
                    // A positive Quality parameter overrides the default quality; zero or a
                    // negative value keeps the default.
                    int quality = StringUtil.ToInt(param["Quality"]);
                    if (quality > 0)
                    {
                        propertys.Quality = quality;
                    }
                }

                // IPTC is copied only when PreserveIPTC is on, the source is JPEG and it has at
                // least one record; unsupported field names are left out.
                if (DataFactory.PreserveIPTC == true
                    && IsIptcSupported(GetImageType(image.Type, source.Extension))
                    && image.IPTC != null
                    && image.IPTC.Count > 0)
                {
                    propertys.IPTC = new IPTCData();

                    foreach (IPTCRecord rec in image.IPTC)
                    {
                        if (IsIptcFieldSupported(rec.Name))
                        {
                            propertys.IPTC.Add(rec.Name, true).Text = rec.Text;
                        }
                    }
                }

                // Writes only to tempFilename; the source file is not modified here.
                graphic.SaveAs(target.FullName, propertys);
            }
            catch (Exception e)
            {
                Log.Error("Failed to manipulate image!", e);
                // Errors are logged and rethrown, and the finally block still disposes the canvas
                // and the image.
                throw;
            }
            finally
            {
                if (graphic != null)
                {
                    graphic.Dispose();
                }

                if (image != null)
                {
                    image.Dispose();
                }
            }

            Log.Debug("Image manipulation done!");
            // Returns only the output's file name, not its path.
            return Path.GetFileName(tempFilename);
        }

        #region Image Conversion

        /// <summary>
        /// Performs an image format conversion on the image specified in the fullFilename argument.
        /// </summary>
        public string ConvertImage(ConversionFormat format, string inputFilename, string tempFilename, ImageScopes scope)
        {
            // The format and both paths are required, and each null throws ArgumentNullException
            // with the argument's name.
            if (format == null)
            {
                throw new ArgumentNullException("format");
            }
            if (inputFilename == null)
            {
                throw new ArgumentNullException("inputFilename");
            }
            if (tempFilename == null)
            {
                throw new ArgumentNullException("tempFilename");
            }

            // A missing event factory is only logged; the conversion still runs, but without
            // before and after events.
            var eventFactory = DataFactory.IIVEventFactory;

            if (eventFactory == null)
            {
                Log.Warn("DataFactory.IIVEventFactory is null. Cannot notify event listeners.");

            }

            Log.Debug(string.Format("BeforeBeforeConversionEvent: inputFilename = {0}, tempFilename = {1}, format = {2}, scope = {3}", inputFilename
                , tempFilename
                , format.Name
                , scope));

            // These arguments carry the paths and the format id to listeners, which may replace
            // either path or mark the conversion as handled.
            IVBeforeConversionEventArgs beforeConversionEventArgs = new IVBeforeConversionEventArgs()
                {
                    InputFilename = inputFilename,
                    OutputFilename = tempFilename,
                    ConversionFormatId = format.ConversionFormatId
                };

            // Notify event listeners
           
            if (eventFactory != null)
            {
                eventFactory.BeforeConversion(beforeConversionEventArgs);
                // Both paths are read back from the arguments, so a listener's changes apply to
                // everything that follows; an empty result throws ApplicationException.
                inputFilename = beforeConversionEventArgs.InputFilename;
                tempFilename = beforeConversionEventArgs.OutputFilename;

                if (string.IsNullOrEmpty(inputFilename))
                {
                    throw new ApplicationException(
                        "InputFilename is null or empty when conversion was handled by BeforeConversion event");
                }

                if (string.IsNullOrEmpty(tempFilename))
                {
                    throw new ApplicationException(
                        "OutputFilename is null or empty when conversion was handled by BeforeConversion event");
                }

                Log.Debug(string.Format("AfterBeforeConversionEvent: inputFilename = {0}, tempFilename = {1}, format = {2}, scope = {3}"
                        , inputFilename
                        , tempFilename
                        , format.Name
                        , scope));
            }
            
            // Perform conversion
            FileInfo outputFileInfo;
            // When a listener has set Handled, it must have produced the output file itself. Only
            // the file's existence is checked, and the built-in conversion is skipped.
            if (beforeConversionEventArgs.Handled == true)
            {
                // Conversion is handled by event listener
                outputFileInfo = new FileInfo(tempFilename);

                if (outputFileInfo.Exists == false)
                {
                    throw new ApplicationException(
                        "OutputFilename does not exist when conversion was handled by BeforeConversion event");
                }
            }
            else
            {
                // Perform conversion
                outputFileInfo = PerformImageConversion(format, inputFilename, tempFilename, scope);
            }

            Log.Debug("BeforeAfterConversionEvent: OutputFile: " + outputFileInfo.FullName);


            // Trigger event
            if (eventFactory != null)
            {
                // The after event receives the resolved output path and may redirect it; whatever
                // path it leaves becomes the result.
                IVAfterConversionEventArgs afterConversionEventArgs = new IVAfterConversionEventArgs()
                    {
                        InputFilename = inputFilename,
                        OutputFilename = outputFileInfo.FullName,
                        ConversionFormatId = format.ConversionFormatId
                    };

                eventFactory.AfterConversion(afterConversionEventArgs);
                outputFileInfo = new FileInfo(afterConversionEventArgs.OutputFilename);
                Log.Debug("AfterAfterConversionEvent: OutputFile: " + outputFileInfo.FullName);
            }

            // Only the output file's name is returned, so callers must know which directory it
            // lives in.
            return outputFileInfo.Name;
        }

        /// <summary>
        /// Execute the default implementation for conversion
        /// </summary>
        /// <param name="format"></param>
        /// <param name="inputFilename"></param>
        /// <param name="outputFilename"></param>
        /// <param name="scope"></param>
        private FileInfo PerformImageConversion(ConversionFormat format, string inputFilename, string outputFilename, ImageScopes scope)
        {
            FileInfo result;
            Canvas canvas = null;
            XImage image = null;

            try
            {
                FileInfo source = new FileInfo(inputFilename);
                FileInfo target = new FileInfo(outputFilename);

                canvas = new Canvas(new XColor(Color.Transparent));

                image = XImage.FromFile(source.FullName, new XImageLoadOptions { ReadExif = DataFactory.PreserveIPTC, ReadIPTC = DataFactory.PreserveIPTC });

                // The target format must map to an extension for this source; null aborts with
                // NotSupportedException before any drawing.
                string currentFormat = ConversionFormatTypeFactory.GetFormatExtension(format.ConversionFormatType,source);
                if (currentFormat == null)
                {
                    throw new NotSupportedException(String.Format("Can not convert to format {0}. Operation aborted.", format.ConversionFormatType)); 
                }

                // Width and height start at zero and are set by one of the two sizing branches
                // below.
                int width = 0;
                int height = 0;
                int orgWidth = image.Width;
                int orgHeight = image.Height;

                // A non-zero aspect ratio copies the input to a SYSTEM temp file, lets
                // ScaleAndCropImage cut and resize a centred region with that ratio, and reloads
                // the result as the image to convert.
                if (format.AspectRatio != 0)
                {
                    // Aspect ratio was specified in conversion parameters
                    // Crop and scale to fit aspect ratio
                    
                    // FIRST the cropping is done to fit aspect ratio ( can only be croppedto available image size)
                    // SECOND the image is scaled to fit in size and keep aspect ratio
                    FileInfo tempfile = DataFactory.CopyToTemp(new FileInfo(inputFilename), "SYSTEM", ImageScopes.Global);
                    FileInfo tempTarget = DataFactory.GetTempFile("SYSTEM", tempfile.Name);

                    // ScaleAndCropImage sets width and height through ref; when no crop is needed
                    // it returns the temp copy itself rather than tempTarget. Reassigning source
                    // makes the export step and the IPTC check below use the cropped file's name
                    // and extension.
                    source = new FileInfo(ScaleAndCropImage(ref width, ref height, orgWidth, orgHeight, format.Width, format.Height, format.AspectRatio, tempfile.FullName, tempTarget.FullName, scope));
                    
                    // The first image is disposed before the cropped one is loaded, so only one
                    // XImage is held at a time.
                    image.Dispose();
                    image = XImage.FromFile(source.FullName, new XImageLoadOptions { ReadExif = DataFactory.PreserveIPTC, ReadIPTC = DataFactory.PreserveIPTC });
                    
                }
                else
                {
                    // Scale image to fit width & height
                    Size size = ImageUtil.GetImageSize(orgWidth, orgHeight, format);

                    // Without a ratio, the size comes from ImageUtil.GetImageSize, using the
                    // original dimensions and the format's limits.
                    width = size.Width;
                    height = size.Height;                    
                }
                                
                // Apply all from specified format
                canvas.Width = width;
                canvas.Height = height;
                // Stretch fit makes the image fill the canvas exactly, so the width and height
                // computed above become the output size.
                DrawOptions drawOptions = new DrawOptions { Transparency = IsTransparencySupported(image.Type, inputFilename), ImageFit = DrawOptions.ImageFitType.Stretch};
                canvas.DrawImage(image, drawOptions);
                
                // The mask is applied after resizing, so logos and watermarks are placed on the
                // output size.
                ApplyImageMask(canvas, scope);

                // Export settings follow the target conversion type. source.FullName is used only
                // for the GIF transparency lookup and the name-based fallback.
                XExport exportOptions = GetExportParameters(format.ConversionFormatType, source.FullName, Rectangle.Empty);
                // A positive CompressionQuality from the format wins; otherwise the configured
                // default is used.
                exportOptions.Quality = format.CompressionQuality > 0 ? format.CompressionQuality : DataFactory.DefaultImageCompressionQuality;
                              
                // A non-zero DPI sets both horizontal and vertical resolution; zero leaves the
                // export's own values.
                if (format.DPI != 0)
                {
                    exportOptions.HRes = format.DPI;
                    exportOptions.VRes = format.DPI;
                }

                // IPTC is copied under the same conditions as in ImageManipulation, using the type
                // of the image actually drawn.
                if (DataFactory.PreserveIPTC == true
                    && IsIptcSupported(GetImageType(image.Type, source.Extension))
                    && image.IPTC != null
                    && image.IPTC.Count > 0)
                {
                    exportOptions.IPTC = new IPTCData();

                    foreach (IPTCRecord rec in image.IPTC)
                    {
                        if (IsIptcFieldSupported(rec.Name))
                        {
                            exportOptions.IPTC.Add(rec.Name, true).Text = rec.Text;
                        }
                    }
                }

                // The post-processing below reopens and rewrites this file, so the order is fixed:
                // save, unsharp mask, custom effects, then ICC profile.
                canvas.SaveAs(target.FullName, exportOptions);

                if (format.UnsharpMask)
                {
                    // Uses the shared unsharp mask settings from the factory rather than values
                    // from the format.
                    ApplyUnsharpMask(target.FullName, DataFactory.ImageEffectSettings);
                }

                // If defined, apply image effect on target image
                if ((format.ImageEffects != null) && (format.ImageEffects.Count > 0))
                {
                    ApplyCustomImageEffects(target,format.ImageEffects);
                }

                // Apply ColorProfile if set
                if (DataFactory.EnableICCProfiles && (string.IsNullOrEmpty(format.ICCProfile) == false))
                {
                    // This runs after the save and effects above, so it re-saves the final file
                    // at the target path with the profile.
                    target = ApplyICCProfile(format, target, DataFactory.ICCProfileFolder);
                }

                // The result is the FileInfo returned by ApplyICCProfile when that step ran,
                // otherwise the original target.
                result = target;
            }
            catch (Exception e)
            {
                Log.Error("Failed to convert image!", e);
                // The error is logged and rethrown. ConvertImage does not catch it, so the after
                // event is not raised on failure.
                throw;
            }
            finally
            {
                if (canvas != null) canvas.Dispose();
                if (image != null) image.Dispose();
            }

            return result;
        }

        #endregion


        /// <summary>
        /// Applies only the scope's logo or watermark mask and keeps the original size. Saves to
        /// tempFilename with the default quality and, when allowed, the source's supported IPTC
        /// records, then returns the output file name.
        /// </summary>
        public string ApplyImageMask(string fullFilename, string tempFilename, ImageScopes scope)
        {
            FileInfo target = new FileInfo(tempFilename);
            FileInfo source = new FileInfo(fullFilename);

            // Both using blocks dispose the canvas and the image even if saving throws.
            using (Canvas graphic = new Canvas(new XColor(Color.Transparent)))
            using (XImage image = XImage.FromFile(fullFilename, new XImageLoadOptions { ReadExif = DataFactory.PreserveIPTC, ReadIPTC = DataFactory.PreserveIPTC }))
            {
                // The image is drawn with no transform, so the canvas holds the image as is before
                // masking.
                DrawOptions format = new DrawOptions { Transparency = IsTransparencySupported(image.Type, fullFilename) };

                graphic.DrawImage(image, format);
                ApplyImageMask(graphic, scope);

                XExport noCropExport = GetExportParameters(GetImageType(image.Type, source.Extension), fullFilename, Rectangle.Empty);
                noCropExport.Quality = DataFactory.DefaultImageCompressionQuality;

                if (DataFactory.PreserveIPTC == true
                    && IsIptcSupported(GetImageType(image.Type, source.Extension))
                    && image.IPTC != null
                    && image.IPTC.Count > 0)
                {
                    noCropExport.IPTC = new IPTCData();

                    foreach (IPTCRecord rec in image.IPTC)
                    {
                        if (IsIptcFieldSupported(rec.Name))
                        {
                            noCropExport.IPTC.Add(rec.Name, true).Text = rec.Text;
                        }
                    }
                }
                graphic.SaveAs(target.FullName, noCropExport);
            }

            return target.Name;
        }

        /// <summary>
        /// Reduces the colors.
        /// </summary>
        public string ReduceImageColors(string fullFilename, string tempFilename, string palette, int numberOfColors)
        {
            FileInfo source = new FileInfo(fullFilename);
            FileInfo target = new FileInfo(tempFilename); // Not using the .tmp extension!

            // Colour reduction uses the canvas type from the WebAlvetor.ImageGlue6 namespace,
            // which draws and saves with empty option strings.
            using (WebAlvetor.ImageGlue6.Canvas canvas = new WebAlvetor.ImageGlue6.Canvas())
            {
                canvas.DrawFile(source.FullName, string.Empty);
                // palette and numberOfColors are passed straight through, and the third argument
                // is fixed to true.
                canvas.ReduceColors(palette, numberOfColors, true);
                canvas.SaveAs(target.FullName, string.Empty);
            }

            // IPI-1393. Problem with loosing IPTC when saving altered image
            // Employed same kind of method as used in conversion method where image has to be redrawn to preserve alpha
            if (DataFactory.PreserveIPTC)
            {
                // When PreserveIPTC is on and the reduced file is JPEG, IPTC is taken from the
                // original file, not the reduced one, and written during a re-save of the reduced
                // pixels.
                XImageLoadOptions options = new XImageLoadOptions { ReadExif = true, ReadIPTC = true };
                using (XImage img = XImage.FromFile(target.FullName, options))
                {                    
                    if (IsIptcSupported(GetImageType(img.Type, target.Extension)))
                    {                        
                        using (XImage iptcImg = XImage.FromFile(fullFilename, options))
                        {                            
                            IPTCData iptc = iptcImg.IPTC;
                            // When the source has no IPTC records, there is nothing to restore and
                            // the reduced file is returned as saved.
                            if (iptc != null && iptc.Count > 0)
                            {
                                using (var c = new Canvas(new XColor(Color.Transparent)))
                                {                                    
                                    // The reduced image is redrawn at its own size onto a
                                    // transparent canvas, so it can be saved again with IPTC
                                    // export options.
                                    c.DrawImage(img,new XRect(0, 0, img.Width, img.Height),new DrawOptions { Transparency = IsTransparencySupported(img.Type,fullFilename)});

                                    // None makes the export type follow the target file's
                                    // extension.
                                    XExport export = GetExportParameters(ConversionFormatTypes.None, target.FullName, Rectangle.Empty);
                                    
                                    export.IPTC = new IPTCData();
                                    foreach (IPTCRecord rec in iptc)
                                    {
                                        if (IsIptcFieldSupported(rec.Name))
                                        {
                                            export.IPTC.Add(rec.Name, true).Text = rec.Text;
                                        }
                                    }
                                    
                                    // Save to temp (not .tmp extension)
                                    target = DataFactory.GetTempFile(target.Directory.Name,target.Name); 
                                    // The IPTC-bearing copy goes to a new temp file named after
                                    // the target, in a folder named after the target's directory.
                                    // target then points there, so that name is the one returned.
                                    c.SaveAs(target.FullName, export);
                                }
                            }
                        }
                    }
                }
            }
            // Returns just the name of whichever file holds the final result.
            return target.Name;
        }

        /// <summary>
        /// Loads the file only to read the library's type name, then combines it with the
        /// extension; load errors propagate to the caller.
        /// </summary>
        public ImageTypes GetImageType(string fullFilename)
        {
            using (var img = XImage.FromFile(fullFilename))
            {
                var fileInfo = new FileInfo(fullFilename);
                return GetImageType(img.Type, fileInfo.Extension);
            }
        }

        public ImageTypes GetImageType(string type, string extension)
        {
            // The detected type name and the extension must both be present; if either is missing
            // the result is Unknown.
            if (string.IsNullOrEmpty(type) || string.IsNullOrEmpty(extension))
            {
                return ImageTypes.Unknown;
            }

            // Lower-casing both values makes every substring check below case-insensitive.
            type = type.ToLower();
            extension = extension.ToLower(); //IPI-1080; An extension may be .TIF or .TIFF or .tif etc.

            // Each family needs the type name and the extension to agree: type "TIFF" with ".tif"
            // gives Tiff, but type "JPEG" with ".png" gives Unknown. A mismatch falls through and
            // ends as Unknown unless a later family matches both values.
            if (type.Contains("graphics interchange format") || type.Contains("gif"))
            {       //IPI-1080; GIF has +97 alternative types for variances on the standards. See http://www.filext.com/file-extension/GIF
                if (extension.Contains("gif")) return ImageTypes.Gif;
            }

            // "tif" is a substring of "tiff", so both spellings match.
            if (type.Contains("tif") && extension.Contains("tif"))
            {
                return ImageTypes.Tiff;
            }
            
            if (type.Contains("png") && extension.Contains("png"))
            {
                return ImageTypes.Png;
            }

            // JPEG accepts either a jpg or a jpeg extension.
            if (type.Contains("jfif format") || type.Contains("jpg") || type.Contains("jpeg") )
            {   //IPI-1080; JPG has over 40 alternative types for variances on the standards. See http://www.filext.com/file-extension/JPG
               if ( extension.Contains("jpg") || extension.Contains("jpeg")) return ImageTypes.Jpeg;
            }

            if (type.Contains("eps") && extension.Contains("eps"))
            {
                return ImageTypes.Eps;
            }            

            return ImageTypes.Unknown;
        }

        /// <summary>
        /// Checks if transparency (alpha) is supported by image type.
        /// </summary>
        public bool IsTransparencySupported(string imageType, string fullFilename)
        {
            // Resolves the type from the name and the extension, then defers to the overload
            // below.
            return IsTransparencySupported(GetImageType(imageType, new FileInfo(fullFilename).Extension), fullFilename);
        }

        /// <summary>
        /// Checks if transparency (alpha) is supported by image type.
        /// </summary>
        public bool IsTransparencySupported(ImageTypes imageType, string fullFilename)
        {           
            // GIF and PNG return true without reading the file. TIFF is the only type whose pixels
            // are inspected.
            switch (imageType)
            {
                case ImageTypes.Gif:
                case ImageTypes.Png:
                    return true;
                case ImageTypes.Tiff:

                    // ImageGlue.ReadAlpha returns true for all tiff files with valid alpha, but this is only the case
                    // of the tiff is saved in alpha mode. If the tiff does not contain an alpha value in each pixel an
                    // exception will be thrown.
                    // ImageGlue.ReadAlpha also returns true for all CMYK tiffs, but with the combination of PSD->Convert to CMYK->
                    // Tiff http://imageflowproject.com/silo/wiki/wiki/CMYK_TIFFs you may end up with a CMYK tiff without an alpha channel.
                    // Which is why we have implemented the simple test below.
                    try
                    {
                        // System.Drawing opens the TIFF and the pixel format name decides: names
                        // containing "argb", such as Format32bppArgb or Format32bppPArgb, count as
                        // having alpha.
                        using (Bitmap tiff = new Bitmap(fullFilename))
                        {
                            return tiff.PixelFormat.ToString().ToLower().Contains("argb");
                        }

                    }
                    catch (Exception)
                    {
                        // Any error while opening the file counts as no transparency.
                        return false;
                    }
                default:
                    // JPEG, EPS and Unknown return false.
                    return false;
            }
        }

        ///<summary>
        ///Checks if IPTC saving is supported for image type.
        ///</summary>
        ///<param name="imageType"></param>
        ///<returns></returns>
        public bool IsIptcSupported(ImageTypes imageType)
        {
            // ImageGlue only supports saving IPTC in JPG. We can load IPTC from TIF but we cannot save it back.
            return imageType == ImageTypes.Jpeg; 
        }

        /// <summary>
        /// Checks if a field is supported for IPTC saving.
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public bool IsIptcFieldSupported(string fieldName)
        {
            // The comparison is case-insensitive through ToUpper, and fieldName must not be null
            // or ToUpper throws. Any name outside the list returns false, so such records are
            // neither written by UpdateImageIPTCData nor copied into edited or converted output.
            switch (fieldName.ToUpper())
            {
                case "RECORD VERSION":
                case "OBJECT TYPE REFERENCE":
                case "OBJECT ATTRIBUTE REFERENCE":
                case "OBJECT NAME":
                case "EDIT STATUS":
                case "EDITORIAL UPDATE":
                case "URGENCY":
                case "SUBJECT REFERENCE":
                case "CATEGORY":
                case "SUPPLEMENTAL CATEGORY":
                case "FIXTURE IDENTIFIER":
                case "KEYWORD":
                case "CONTENT LOCATION CODE":
                case "CONTENT LOCATION NAME":
                case "RELEASE DATE":
                case "RELEASE TIME":
                case "EXPIRATION DATE":
                case "EXPIRATION TIME":
                case "SPECIAL INSTRUCTIONS":
                case "ACTION ADVISED":
                case "REFERENCE SERVICE":
                case "REFERENCE DATE":
                case "REFERENCE NUMBER":
                case "DATE CREATED":
                case "TIME CREATED":
                case "DIGITAL CREATION DATE":
                case "DIGITAL CREATION TIME":
                case "ORIGINATING PROGRAM":
                case "PROGRAM VERSION":
                case "OBJECT CYCLE":
                case "BYLINE":
                case "BYLINE TITLE":
                case "CITY":
                case "SUB-LOCATION":
                case "PROVINCE-STATE":
                case "COUNTRY CODE":
                case "COUNTRY NAME":
                case "ORIGINAL TRANSMISSION REFERENCE":
                case "HEADLINE":
                case "CREDIT":
                case "SOURCE":
                case "COPYRIGHT NOTICE":
                case "CONTACT":
                case "CAPTION":
                case "LOCAL CAPTION":
                case "CAPTION WRITER":
                case "IMAGE TYPE":
                case "IMAGE ORIENTATION":
                case "LANGUAGE IDENTIFIER":
                case "AUDIO TYPE":
                case "AUDIO SAMPLING RATE":
                case "AUDIO SAMPLING RESOLUTION":
                case "AUDIO DURATION":
                case "AUDIO OUTCUE":
                case "OBJECTDATA PREVIEW FILE FORMAT":
                case "OBJECTDATA PREVIEW FILE FORMAT VERSION":
                case "OBJECTDATA PREVIEW DATA":
                    // The list includes RECORD VERSION, even though GetImageIPTCandExifData drops
                    // that name when reading.
                    return true;
                default:
                    return false;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Maps a conversion target to an export type. None, IDOL and Unknown fall back to the file
        /// name ending, and any other value becomes Unknown, which gets only the default quality.
        /// </summary>
        XExport GetExportParameters(ConversionFormatTypes newFormat, string fullname, Rectangle cropRect)
        {
            ImageTypes type;

            switch (newFormat)
            {
                case ConversionFormatTypes.Gif: type = ImageTypes.Gif; break;
                case ConversionFormatTypes.Tiff: type = ImageTypes.Tiff; break;
                case ConversionFormatTypes.Png: type = ImageTypes.Png; break;
                case ConversionFormatTypes.None:
                case ConversionFormatTypes.IDOL:
                case ConversionFormatTypes.Unknown:
                    // The suffix checks are case-insensitive, and "tiff" needs its own check
                    // because it does not end in "tif".
                    if (fullname.ToLower().EndsWith("png")) type = ImageTypes.Png;
                    else if (fullname.ToLower().EndsWith("gif")) type = ImageTypes.Gif;
                    else if (fullname.ToLower().EndsWith("tif") || fullname.ToLower().EndsWith("tiff")) type = ImageTypes.Tiff;
                    else type = ImageTypes.Unknown;
                    break;
                default: type = ImageTypes.Unknown; break;
            }

            return GetExportParameters(type, fullname, cropRect);
        }

        XExport GetExportParameters(ImageTypes newFormat, string fullname, Rectangle cropRect)
        {
            // Every export starts with the configured default quality, and callers may override it
            // afterwards.
            XExport xExport = new XExport { Quality = DataFactory.DefaultImageCompressionQuality };

            switch (newFormat)
            {
                case ImageTypes.Gif:
                    // GIF handling needs the path to end in ".gif"; other names get no
                    // transparency settings.
                    if (fullname.ToLower().EndsWith(".gif"))
                    {
                        Bitmap gif = new Bitmap(fullname);
                        if (Beldavia.Drawing.GifUtil.IsImageTransparent(gif))
                        {
                            // With a crop rectangle, the first transparent point is searched
                            // inside it; otherwise the whole GIF is searched.
                            Point transpentPixel = (cropRect != Rectangle.Empty)
                                ? GifUtil.GetFirstTransparentPoint(gif, cropRect)
                                : GifUtil.GetFirstTransparentPoint(gif);

                            Color transparentColor = gif.GetPixel(transpentPixel.X, transpentPixel.Y);

                            // The point is used only if its pixel is fully transparent (alpha 0).
                            // In that case the export gets that point, a fixed 256-colour palette
                            // and a depth of 256.
                            if (transparentColor.A == 0)
                            {
                                xExport.TransparentPoint = new XPoint(transpentPixel.X, transpentPixel.Y);
                                xExport.Palette = new XPalette(XPalette.PaletteDefinition.WebMac256);
                                xExport.Depth = 256;
                            }
                        }
                        gif.Dispose();
                    }
                    break;
                case ImageTypes.Tiff:
                    // TIFF alpha depends on the file's pixel format, as checked by
                    // IsTransparencySupported.
                    xExport.UseAlpha = IsTransparencySupported(ImageTypes.Tiff, fullname);
                    break;
                case ImageTypes.Png:
                    // PNG output always keeps alpha.
                    xExport.UseAlpha = true;
                    break;
            }

            // JPEG, EPS and Unknown get the default export, with quality set and nothing else.
            return xExport;
        }
       
        private void ApplyUnsharpMask(string filename, ImageEffectSettings imageEffectSettings)
        {
            // Builds the positional settings string that ApplyImageEffect expects, e.g.
            // "radius=1|amount=150|threshold=5"; the keys must appear in exactly this order.
            string s = "radius=" + imageEffectSettings.UnsharpMaskSettings["radius"];
            s += "|amount=" + imageEffectSettings.UnsharpMaskSettings["amount"];
            s += "|threshold=" + imageEffectSettings.UnsharpMaskSettings["threshold"];

            // Input and output are the same path, so the sharpened image replaces the file.
            ApplyImageEffect("unsharp mask", s, filename, filename);
        }

        private FileInfo ApplyICCProfile(ConversionFormat format, FileInfo image, DirectoryInfo iCcProfileFolder)
        {
            // The profile path is the folder joined to the profile file name with a backslash; if
            // that file is missing, the image is returned untouched.
            if (!string.IsNullOrEmpty(format.ICCProfile) && File.Exists(iCcProfileFolder.FullName + "\\" + format.ICCProfile))
            {
                // The option string asks the WebAlvetor.ImageGlue6 canvas to save as CMYK with the
                // quoted profile path.
                string s = "colorspace=cmyk colorprofile='";
                s += iCcProfileFolder.FullName + "\\" + format.ICCProfile;
                s += "'";
                WebAlvetor.ImageGlue6.Canvas c = new WebAlvetor.ImageGlue6.Canvas();
                c.DrawFile(image.FullName, "");
                // The file is drawn and then saved over the same path.
                c.SaveAs(image.FullName, s);
                // Refresh updates the FileInfo's cached size and timestamps after the rewrite.
                image.Refresh();
            }

            return image;
        }    
        
        /// <summary>
        /// Apply imagemask to canvas in either logo or watermark mode. 
        /// Watermark has no transparency and is drawn in center of canvas.
        /// Logo has transparency of white pixels and is drawn as background with fillmode.
        /// </summary>        
        private void ApplyImageMask(Canvas canvas, ImageScopes scope)
        {
            // Settings are looked up for the given scope and may be null.
            ImageMaskSettings imageMaskSettings = DataFactory.ImageMaskSettings.GetSettingsForScope(scope);

            // Watermark scope always proceeds. Other scopes return without changes when no
            // settings exist, the operation is None, or the mask image path is null or points to a
            // missing file.
            if (((scope & ImageScopes.Watermark) != ImageScopes.Watermark) //watermarks must be applied regardless of ImageMaskSettings
                && ( (imageMaskSettings == null) || (imageMaskSettings.ImageMaskOperation == ImageMaskOperations.None) 
                || (imageMaskSettings.ImagePath == null) || (System.IO.File.Exists(imageMaskSettings.ImagePath) == false)))
            {
                // Nothing to do here
                return;
            }

            // The canvas content is captured once. Its size sets the size of the logo mask canvas,
            // and in alpha mode its alpha channel is replaced.
            XImage image = canvas.ToImage();

            int width = image.Width;
            int height = image.Height;

            if ((scope & ImageScopes.Watermark) == ImageScopes.Watermark)
            {
                // The watermark uses DataFactory.WatermarkImage rather than the scope settings,
                // and is drawn centred with no fitting.
                using (XImage imgMask = XImage.FromFile(DataFactory.WatermarkImage))
                {
                    DrawOptions drawOptions = new DrawOptions();
                    drawOptions.Transparency = true;
                    drawOptions.ImageFit = DrawOptions.ImageFitType.None;
                    drawOptions.VAlign = 0.5; 
                    drawOptions.HAlign = 0.5; 

                    // The mask keeps its own ratio, e.g. a 400 by 200 watermark gives 2, which
                    // GetImageSize combines with the canvas size to pick the draw size.
                    decimal ar = (decimal)imgMask.Width / (decimal)imgMask.Height;

                    Size size = ImageUtil.GetImageSize((int)canvas.Width, (int)canvas.Height, 0, 0, ar);

                    canvas.DrawImage(imgMask, size.Width, size.Height, drawOptions);
                }

                Log.Debug("ImageMask - Watermark applied");
            }
            else
            {
                // The logo is scaled and centred onto a canvas the size of the image, so the mask
                // lines up with the image pixel for pixel.
                using (Canvas maskCanvas = new Canvas { Width = width, Height = height })
                {
                    XImage imgMask;
                    DrawOptions drawOption = new DrawOptions { ImageFit = DrawOptions.ImageFitType.Scale, VAlign = 0.5, HAlign = 0.5 };
                    using (imgMask = XImage.FromFile(imageMaskSettings.ImagePath))
                    {
                        maskCanvas.DrawImage(imgMask, drawOption);
                    }

                    using (XImage mask = maskCanvas.ToImage())
                    {
                        // Alpha mode replaces the image's alpha channel with the mask and redraws
                        // the image onto the canvas.
                        if (imageMaskSettings.ImageMaskMode == ImageMaskModes.Alpha)
                        {
                            image.SetChannel("alpha", mask);
                            canvas.DrawImage(image, new DrawOptions());
                            Log.Debug("ImageMask - Alphamask applied");
                        }

                        // Unless the operation is Alpha, the mask is also drawn over the canvas,
                        // so Alpha mode combined with another operation does both steps.
                        if (imageMaskSettings.ImageMaskOperation != ImageMaskOperations.Alpha)
                        {
                            canvas.DrawImage(mask, new DrawOptions(true));
                            Log.Debug("ImageMask - Image applied");
                        }
                    }
                }
            }
    }

        /// <summary>
        /// Crops a centred region with the given width-to-height ratio and scales it through
        /// ImageManipulation in one SCALEANDCROP pass. width and height are always set through ref,
        /// even when no crop is needed.
        /// </summary>
        private string ScaleAndCropImage(ref int width, ref int height, int orgWidth, int orgHeight, int maxWidth, int maxHeight, decimal cropratio, string fullFilename, string tempFilename, ImageScopes scope)
        {
            int X1, X2, Y1, Y2;
            // crop is the size GetImageSize gives for the ratio with zero limits; scale uses the
            // format's limits and becomes the output size.
            Size crop = ImageUtil.GetImageSize(orgWidth, orgHeight, 0, 0, cropratio);
            Size scale = ImageUtil.GetImageSize(orgWidth, orgHeight, maxWidth, maxHeight, cropratio);

            width = scale.Width;
            height = scale.Height;

            // A narrower crop trims both sides evenly: orgWidth 1000 and crop width 600 give
            // X1=200 and X2=800, with full height. Otherwise a shorter crop trims the top and
            // bottom in the same way.
            if (crop.Width < orgWidth)
            {
                X1 = (orgWidth - crop.Width) / 2;
                X2 = X1 + crop.Width;
                Y1 = 0;
                Y2 = orgHeight;
            }
            else if (crop.Height < orgHeight)
            {
                X1 = 0;
                X2 = orgWidth;
                Y1 = (orgHeight - crop.Height) / 2;
                Y2 = Y1 + crop.Height;
            }
            else
            {
                // When no crop is needed, the input path is returned unchanged and the caller
                // stretches that image to the computed size.
                return fullFilename;
            }

            const string template = "X1={0},X2={1},Y1={2},Y2={3},W={4},H={5}";
            // Key order in the string does not matter, because ImageManipulation reads the values
            // by key.
            string paramString = string.Format(template, X1, X2, Y1, Y2, width, height);

            ImageManipulation("SCALEANDCROP", paramString, fullFilename, tempFilename, scope);
            // The result is the temp path passed in; ImageManipulation's own return value is not
            // used.
            return tempFilename;
        }

        string ConvertAnsiChars(string iptc)
        {
            // Applies a fixed chain of Replace calls to metadata text read by
            // GetImageIPTCandExifData, each working on the result of the one before; text
            // containing none of the listed sequences comes back unchanged.
            return iptc.Replace("Ã…", "Å")
                .Replace("Ã„", "Ä")
                .Replace("Ã–", "Ö")
                .Replace("Ã¥", "å")
                .Replace("Ã¤", "ä")
                .Replace("Ã¶", "ö")
                .Replace("Ã˜", "Ø")
                .Replace("Ã¸", "ø")
                .Replace("Ã†", "Æ")
                .Replace("Ã¦", "æ")
                .Replace("Ãœ", "Ü")
                .Replace("Ã¼", "ü")
                .Replace("Ã‘","Ñ")
                .Replace("Ã±", "ñ")
                .Replace("â‚¬","€")
                .Replace("Â£", "£")
                .Replace("Â©", "©")
                .Replace("Â®", "®"); 
        }

        #endregion

        #endregion
    }
}
