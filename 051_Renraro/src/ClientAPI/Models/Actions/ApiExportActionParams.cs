/*
 * Carries export settings between the client API and the ExportActionParams model, in both
 * directions.
 */
using System.Collections.Generic;
using Renraro.Model;

namespace Renraro.ClientAPI.Models.Actions
{
	public class ApiExportActionParams
	{
        public string Filename { get; set; }
        public ContentFormat ContentFormat { get; set; }
        public List<int> ActionIds = new List<int>();

        public ApiExportActionParams() { }

        /// <summary>
        /// The ActionIds list is assigned by reference, not copied, so this object and
        /// exportActionParams share one list.
        /// </summary>
        public ApiExportActionParams(ExportActionParams exportActionParams)
        {
            Filename = exportActionParams.Filename;
            ContentFormat = exportActionParams.ContentFormat;
            ActionIds = exportActionParams.ActionIds;
        }

        public ExportActionParams ToModel()
        {
            // ActionIds is a public field, not a property, and is passed here as it is.
            return new ExportActionParams(Filename, ContentFormat, ActionIds);
        }
	}
}
