/*
 * Carries a search-and-replace request over feature values for items given as ids or as a query,
 * and rejects non-exact matching for number and date-time features.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Pims.Dal;

namespace Renraro.ClientAPI.Models.Items
{
	public class ApiReplaceFeature
	{
		public List<int> ItemIds { get; set; }
		public JObject ItemIdsFromQuery { get; set; }
		public object Search { get; set; }
		public object Replace { get; set; }
		public string Language { get; set; }
		public bool ExactMatch { get; set; }
		public bool BaseValue { get; set; }

		public void Validate(ICFeature feature)
		{
			if (!ExactMatch)
			{
				// Example: ExactMatch false with a Number feature throws; with ExactMatch true
				// nothing is checked.
				if (feature.DataType == Model.DataType.Number || feature.DataType == Model.DataType.DateTime)
				{
					throw new ArgumentException($"'Exact Match' is required for the feature type '{feature.DataType}'.");

				}
			}
		}
	}
}
