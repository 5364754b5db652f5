/*
 * Read-only pairing of a feature with a DataColumn, used as the value type in DataColumnContainer.
 */
using Pims.Api;
using System.Data;

namespace Renraro.ExporterCommon
{
	public class FeatureAndDataColumn
	{
		public readonly IFeature Feature;
		public readonly DataColumn DataColumn;

		public FeatureAndDataColumn(IFeature feature, DataColumn dataColumn)
		{
			this.Feature = feature;
			this.DataColumn = dataColumn;
		}
	}
}
