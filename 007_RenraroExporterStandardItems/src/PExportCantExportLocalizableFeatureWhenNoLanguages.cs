namespace Renraro.ExporterStandardItems
{
	/// <summary>
	/// A localizable feature where selected, but no languages were found
	/// </summary>
	public class PExportCantExportLocalizableFeatureWhenNoLanguages : PExportFeatureNameBaseException
	{
		/// <see cref="PExportFeatureNameBaseException(string, string)"/>
		public PExportCantExportLocalizableFeatureWhenNoLanguages(string message, string featureName) : base(message, featureName)
		{
		}
	}
}
