/*
 * Groups an update query with accepted, rejected and ignored item changes as public fields.
 */
using Newtonsoft.Json.Linq;
using Renraro.ClientAPI.Models.Items.Manage;

namespace Renraro.ClientAPI.Models.Items.SupplierDetails
{
	public class SupplierDetails
	{
		public JObject updateQuery;
		public ManageItem acceptedChanges;
		public ManageItem rejectedChanges;
		public ManageItem ignoredChanges;
	}
}
