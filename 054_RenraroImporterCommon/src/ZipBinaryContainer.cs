/*
 * Unpacks a zip of asset files into memory, hands out GUIDs for the files an import refers to, and
 * then uploads those files to binary storage. CreateBinaryContainer unzips the archive and checks
 * the archive and per-file sizes against repository limits. Each GetNewGuid call records a GUID
 * and data type on that file's BinaryEntry. UploadBinaries later sends every entry that received
 * at least one GUID, once per GUID. BinaryOperation, its comparers and its container describe
 * per-file operations keyed by file name.
 */
using Renraro.CommonImportExport;
using Pims.Api;
using Pims.Api.Queries;
using Pims.Dal;
using Renraro.Utils;
using Renraro.Formatters;
using Renraro.Model.Binaries;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace Renraro.ImporterCommon
{
  public class ZipBinaryContainer
  {
    private readonly Repository _repository;
    /// <summary>
    /// Set through the out parameter of the unzip call in the repository constructor; the
    /// dictionary-based constructor leaves it at 0.
    /// </summary>
    public readonly long ZipFileSize;

    /// <summary>
    /// A null stream yields null instead of an empty container, so callers must handle the
    /// no-assets case. Size limits are enforced right after unzipping and throw
    /// PImportFileTooLarge.
    /// </summary>
    public static ZipBinaryContainer CreateBinaryContainer(Repository repository, Stream zippedBinariesFileStream) {
      ZipBinaryContainer result = null;
      if (zippedBinariesFileStream != null) {
        result = new ZipBinaryContainer(repository, zippedBinariesFileStream);
        result.validateSize();
      }
      return result;
    }

    public void UploadBinaries(IBinaries binaries, IDbTransaction trans) {
      foreach (BinaryEntry be in GetBinariesToUpload()) {
        foreach (GuidTypePair gtp in be.AssignedGuidTypePairs) {
          // The same MemoryStream is passed once per GUID, and a previous upload may have left it
          // positioned at its end.
          be.Stream.Position = 0; // Must reset position here if same binary provided multiple times
          BinaryUtil.UploadFileToRenraro(binaries, gtp.Guid, be.FileName, be.Stream, gtp.BinaryDataType, trans);
        }
      }
    }

    /// <summary>
    /// The archive as a whole is checked first. Each entry's unzipped length is then checked
    /// against the per-asset limit, and the message counts all oversized entries.
    /// </summary>
    private void validateSize() {
      long fileSize = CommonLimits.GetMax(_repository, MaxKind.MaxImportFileSize);
      if (ZipFileSize > fileSize) {
        throw new PImportFileTooLarge(
          "The zip file containing assets is too large. " +
          $"Max size for all zipped assets is {NumericUtils.GetNiceSizeString(fileSize, NumericUtils.SizeType.B)}.");
      }
      long maxAssetSize = CommonLimits.GetMax(_repository, MaxKind.MaxImportAssetFileSize);
      var bigAssets =
        from be in _dictionary.Values
        where be.FileSize > maxAssetSize
        select be;
      if (bigAssets.Any()) {
        throw new PImportFileTooLarge(
          $"The zip file containing assets contains {bigAssets.Count()} asset(s) that are too large. " +
          $"Max size allowed for an asset is {NumericUtils.GetNiceSizeString(maxAssetSize, NumericUtils.SizeType.B)}.");
      }
    }

    /// <summary>
    /// InZipFile counts every entry; any other kind counts only the entries that have been given a
    /// GUID.
    /// </summary>
    public int NoOfFiles(ZipFileKind zipFileKind) {
      switch (zipFileKind) {
        case ZipFileKind.InZipFile:
          return _dictionary.Count();

        default:
          return GetBinariesToUpload().Count();
      }
    }

    public long NoOfBytes(ZipFileKind zipFileKind) {
      switch (zipFileKind) {
        case ZipFileKind.InZipFile:
          return _dictionary.Values.Select(be => be.FileSize).Sum();

        default:
          return GetBinariesToUpload().Select(be => be.FileSize).Sum();
      }
    }

    /// <summary>
    /// File names are matched case-insensitively, so 'A.png' and 'a.png' are one file, and two
    /// archive entries differing only in case make the constructor's Add throw. The field
    /// initializer runs before either constructor body, so the dictionary exists when they fill it.
    /// </summary>
    private readonly Dictionary<string, BinaryEntry> _dictionary = new Dictionary<string, BinaryEntry>(StringComparer.OrdinalIgnoreCase);

    public ZipBinaryContainer(Repository repository, Stream zippedBinaries) {
      _repository = repository;

      StreamZipper.UnzipStream(zippedBinaries, out Dictionary<string, MemoryStream> fileNameStreamDictionary, out ZipFileSize);

      foreach (KeyValuePair<string, MemoryStream> kv in fileNameStreamDictionary) {
        _dictionary.Add(kv.Key, new BinaryEntry(kv.Key, kv.Value));
      }
    }

    public ZipBinaryContainer(Dictionary<string, MemoryStream> fileNameStreamDictionary) {
      foreach (KeyValuePair<string, MemoryStream> kv in fileNameStreamDictionary) {
        _dictionary.Add(kv.Key, new BinaryEntry(kv.Key, kv.Value));
      }
    }

    public bool DoesFileExists(string fileName) {
      return _dictionary.ContainsKey(fileName);
    }

    public MemoryStream GetStream(string fileName) {
      throwIfFileDoesNotExist(fileName);
      return _dictionary[fileName].Stream;
    }

    public Guid GetNewGuid(string fileName, BinaryDataType binaryDataType) {
      throwIfFileDoesNotExist(fileName);
      return _dictionary[fileName].GetNewGuid(binaryDataType);
    }

    private void throwIfFileDoesNotExist(string fileName) {
      if (!DoesFileExists(fileName)) {
        throw new ArgumentException($"There is no file named '{fileName}' in ZipBinaryContainer.");
      }
    }

    /// <summary>
    /// An entry qualifies once GetNewGuid has been called for it, since AssignedGuidTypePairs stays
    /// null until then; a new list is built on each call.
    /// </summary>
    public List<BinaryEntry> GetBinariesToUpload() {
      return new List<BinaryEntry>(
        from be in _dictionary.Values
        where be.AssignedGuidTypePairs != null
        select be);
    }

    public override string ToString() {
      return $"Files: {NoOfFiles(ZipFileKind.InZipFile)} ({NumericUtils.GetNiceSizeString(NoOfBytes(ZipFileKind.InZipFile))})";
    }
  }

  public class BinaryEntry {

    public readonly string FileName;
    public readonly MemoryStream Stream;
    public readonly long FileSize;
    public List<GuidTypePair> AssignedGuidTypePairs { get; private set; }

    public BinaryEntry(string fileName, MemoryStream stream) {
      FileName = fileName;
      Stream = stream;
      FileSize = stream.Length;
      AssignedGuidTypePairs = null;
    }

    /// <summary>
    /// Each call adds a fresh GUID, even for the same data type, so one file used twice yields two
    /// pairs and two uploads.
    /// </summary>
    public Guid GetNewGuid(BinaryDataType binaryDataType) {
      if (AssignedGuidTypePairs == null) {
        AssignedGuidTypePairs = new List<GuidTypePair>();
      }
      Guid guid = Guid.NewGuid();
      AssignedGuidTypePairs.Add(new GuidTypePair(guid, binaryDataType));
      return guid;
    }

    public override string ToString() {
      return $"'{FileName}' Guids: " + (AssignedGuidTypePairs != null ? String.Join(",", AssignedGuidTypePairs) : "(null)");
    }
  }

  public class GuidTypePair {
    public readonly Guid Guid;
    public readonly BinaryDataType BinaryDataType;

    public GuidTypePair(Guid guid, BinaryDataType binaryDataType) {
      Guid = guid;
      BinaryDataType = binaryDataType;
    }

    public override string ToString() {
      return $"{Guid} ({BinaryDataType})";
    }
  }

  public class BinaryOperation {
    public readonly string FileName;
    public readonly OperationKind OperationKind;

    public BinaryOperation(string fileName, OperationKind operationKind) {
      FileName = fileName;
      OperationKind = operationKind;
    }

    public override string ToString() {
      return $"'{FileName}' ({OperationKind})";
    }
  }

  public class BinaryOperationEqualityComparer : IEqualityComparer<BinaryOperation> {
    public bool Equals(BinaryOperation x, BinaryOperation y) {
      return String.Equals(x.FileName, y.FileName, StringComparison.OrdinalIgnoreCase) &&
        x.OperationKind == y.OperationKind;
    }

    /// <summary>
    /// Hashes the file name with the same case-insensitive comparison that Equals uses, so
    /// operations that compare equal also hash alike.
    /// </summary>
    public int GetHashCode(BinaryOperation operation) {
      return HashUtil.GetHashCodeForIEnumerable(
        new List<int> {
          StringComparer.OrdinalIgnoreCase.GetHashCode(operation.FileName),
          operation.OperationKind.GetHashCode()
        });
    }
  }

  /// <summary>
  /// Orders by file name ignoring case, then by the numeric value of OperationKind.
  /// </summary>
  public class BinaryOperationComparer : IComparer<BinaryOperation> {
    public int Compare(BinaryOperation x, BinaryOperation y) {
      int comparison = String.Compare(x.FileName, y.FileName, StringComparison.OrdinalIgnoreCase);
      if (comparison == 0) {
        comparison = x.OperationKind - y.OperationKind;
      }
      return comparison;
    }
  }

  /// <summary>
  /// Keys on the exact file name with the default comparer. Adding a second operation for a name
  /// already present throws, whatever its kind.
  /// </summary>
  public class BinaryOperationContainer : IEnumerable<BinaryOperation> {
    public void AddBinaryOperation(BinaryOperation binaryOperation) {
      string fileName = binaryOperation.FileName;
      if (dictionary.ContainsKey(fileName)) {
        throw new Exception("Collision of filenames. Happened for filename '" + fileName + "'");
      }
      dictionary.Add(fileName, binaryOperation);
    }

    public void AddBinaryOperations(IEnumerable<BinaryOperation> binaryOperations) {
      foreach (BinaryOperation bot in binaryOperations) {
        AddBinaryOperation(bot);
      }
    }

    private Dictionary<string, BinaryOperation> dictionary = new Dictionary<string, BinaryOperation>();

    public IEnumerator<BinaryOperation> GetEnumerator() {
      return dictionary.Values.GetEnumerator();
    }

    System.Collections.IEnumerator
    System.Collections.IEnumerable.GetEnumerator() {
      return dictionary.Values.GetEnumerator();
    }
  }
}
