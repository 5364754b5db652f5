using Renraro.Localization;

namespace Renraro.Model
{
	/// <summary>
	/// An uploaded file: name and content.
	/// </summary>
	public class BinaryFile
	{
		public string FileName;
		public byte[] Data;

		public BinaryFile()
		{
		}

		public BinaryFile(string fileName, byte[] data)
		{
			FileName = fileName;
			Data = data;
		}

		public void Validate()
		{
			if (string.IsNullOrEmpty(FileName) || Data == null || Data.Length == 0)
				throw new FeatureDataImportParamsException(LOC.TEXT(LOC.ID.feature_import_invalid_source_file));
		}
	}
}
