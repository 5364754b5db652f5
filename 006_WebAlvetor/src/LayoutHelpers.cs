/*
 * Static helpers for a Document2, sharing no state. They turn its PDF resolution into a scale
 * relative to 72 dpi and read its title with a fallback. They work out where extra output files go
 * and the URL that points to them, prepare that folder, and normalize rectangles, dropping ones
 * that are too small.
 */
using System;
using System.IO;

internal static class LayoutHelpers {
	public static void GetResolutionScale(Document2 doc , out double scaleX,out double scaleY){
		scaleX = scaleY =1;
		double resolutionX = doc.PdfOptionsProperty.DotsPerInchX ;
		if (resolutionX != 72) {
			// Below 1 the guard needs resolution*MaxValue > 72, so a dpi of 0 or less keeps the
			// scale at 1; from 1 up it needs resolution*2^-52 < 72. Example: 144 dpi gives 0.5 and
			// 300 dpi gives 0.24.
			if (resolutionX < 1.0?resolutionX * double.MaxValue > 72.0:resolutionX * 2.2204460492503131E-16 <72.0){
				scaleX = (72.0/resolutionX);
			}
		}
		double resolutionY = doc.PdfOptionsProperty.DotsPerInchY ;
		if (resolutionY != 72) {
			if (resolutionY < 1.0?resolutionY * double.MaxValue > 72.0:resolutionY * 2.2204460492503131E-16 <72.0){
				scaleY = (72.0/resolutionY);
			}
		}
	}

	public static bool TryGetTitle(Document2 doc , out string title){
		title = doc.GetInfo(
			0,
			ManifestStrings.ResolveString(-42010767));
		// A missing or empty title is replaced by a fixed fallback string, and false tells the
		// caller that no title was found.
		if (title == null || title.Length == 0) {
			title = ManifestStrings.ResolveString(-42182115);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns the output file's path, or null when the stream is not a FileStream or its file does
	/// not exist. outputFolder and outputUrl come from that path and the save options'
	/// AdditionalFilesPath.
	/// </summary>
	public static string ResolveOutputPath(Document2 doc , Stream stream, out string outputFolder, out string outputUrl){
		string fileName = null;
		FileStream fileStream = stream as FileStream;
		if (fileStream != null){
			fileName = fileStream.Name;
			if (fileName.Length <= 0 || !File.Exists(fileName))
				fileName = null;
		}
		string folder = (doc.SaveOptionsProperty.AdditionalFilesPath != null && doc.SaveOptionsProperty.AdditionalFilesPath.Length >0)?doc.SaveOptionsProperty.AdditionalFilesPath:null;
		// A rooted AdditionalFilesPath is used as is, minus trailing slashes. Otherwise the folder
		// goes beside the output file, or in the current directory if there is no file; for
		// example, C:\out\report.html with no AdditionalFilesPath gives C:\out\report.
		if (folder != null && Path.IsPathRooted(folder)) {
			outputFolder = folder.TrimEnd('/','\\');
		}else{
			outputFolder = Path.Combine (fileName!=null? Path.GetDirectoryName(fileName):Directory.GetCurrentDirectory(),
				folder != null? folder.TrimEnd('/','\\'):fileName != null?Path.GetFileNameWithoutExtension(fileName):String.Empty);
		}
		// A rooted folder gives its absolute file URI plus a suffix. Otherwise the URL is a fixed
		// prefix, then the relative folder (backslashes made forward, control characters escaped)
		// or the file's base name, then the same suffix. With neither a folder nor a file, only
		// the prefix is returned.
		if (folder != null) {
			if ( Path.IsPathRooted(folder) ) {
				outputUrl = new Uri(outputFolder).ToString() + ManifestStrings.ResolveString(-42045708);
				
			} else {
				outputUrl = ManifestStrings.ResolveString(-42182033) + UrlCodec.EscapeControlChars(folder.Replace('\\','/') ) + ManifestStrings.ResolveString(-42045708);
			}
		}else{
			outputUrl = fileName != null?ManifestStrings.ResolveString(-42182033) + UrlCodec.EscapeControlChars(Path.GetFileNameWithoutExtension(fileName)) + ManifestStrings.ResolveString(-42045708): ManifestStrings.ResolveString(-42182033);
		}
		return fileName;
	}

	public static void PrepareDirectory(String directory , bool clear){
		// Nothing happens when the path resolves to the current directory, so that directory is
		// never created or emptied here. An existing directory is emptied, with subdirectories
		// removed recursively, only when clear is true.
		if (PathUtilities.GetFullPathSafe(directory) != PathUtilities.GetFullPathSafe(Directory.GetCurrentDirectory())) {
			if (!Directory.Exists(directory)) {
				Directory.CreateDirectory(directory);
			} else if(clear) {
				DirectoryInfo info = new DirectoryInfo(directory);
				foreach (DirectoryInfo subDirectory in info.GetDirectories()) subDirectory.Delete(true);
				foreach (FileInfo file in info.GetFiles()) file.Delete();
			}
		}
	}

	/// <summary>
	/// Null stays null. A rect with negative width or height is rebuilt by XRect2.FromEdges from
	/// its edges. Then a rect narrower or shorter than RuntimeSettings.GetScale() becomes null.
	/// </summary>
	public static XRect2 NormalizeBounds(XRect2 rect){
		if (rect != null) {
			if (rect.Width < 0 || rect.Height < 0) {
				rect = XRect2.FromEdges(rect.Left, rect.Top, rect.Right, rect.Bottom);
			}
		}
		double minimum = RuntimeSettings.GetScale();
		if (rect != null) {
			if (rect.Width < minimum || rect.Height < minimum) {
				rect = null;
			}
		}
		return rect;
	}

	/// <summary>
	/// A null result from normalizing gives zero deltas and returns null. The deltas
	/// show how far the left and bottom edges moved.
	/// </summary>
	public static XRect2 NormalizeBoundsWithDelta(XRect2 rect, out double deltaX, out double deltaY){
		// rect must be non-null here, because its Left and Bottom are read before normalizing.
		double left = rect.Left;
		double bottom = rect.Bottom;
		rect = NormalizeBounds(rect);
		if (rect == null) {
			deltaX = deltaY = 0;
			return null;
		}
		deltaX = rect.Left - left;
		deltaY = rect.Bottom - bottom;
		return rect;
	}
}
