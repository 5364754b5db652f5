namespace Renraro.ExporterStandardItems
{
	/// <summary>
	/// A base-exception from which all exceptions has access to the "FeatureName"-property
	/// </summary>
	public abstract class PExportFeatureNameBaseException : PExportBaseException
	{
		/// <summary>
		/// The "FeatureName"-property
		/// </summary>
		public readonly string FeatureName;

		/// <param name="message">The error-message</param>
		/// <param name="featureName">The "FeatureName"-property</param>
		public PExportFeatureNameBaseException(string message, string featureName) : base(message + "\r\nFeature " + featureName + ".") 
		{
			// The message already has the feature name appended, for example "msg\r\nFeature
			// Colour."; the name is also kept here so callers can read it without parsing the
			// message.
			FeatureName = featureName;
		}
	}
}
