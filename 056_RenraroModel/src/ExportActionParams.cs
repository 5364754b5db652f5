/*
 * Parameters for exporting actions: a file name, a content format and a list of action ids, with a
 * validity check and a copy method.
 */
using System;
using System.Collections.Generic;
using Renraro.Localization;
using Renraro.Model;

namespace Renraro.Model
{
    public class ExportActionParams
    {
        public String Filename { get; set; }
        
        public ContentFormat ContentFormat { get; set; }
        
        public List<int> ActionIds = new List<int>(); 

        public ExportActionParams()
        {}
        public ExportActionParams(string filename, ContentFormat contentFormat, List<int> actionIds)
        {
            Filename = filename;
            ContentFormat = contentFormat;
            ActionIds = actionIds;
        }

        public void Validate()
        {
            // Both checks throw ExportActionParamsValidationException; for example, a format cast
            // from an integer that names no ContentFormat member fails the second check.
            if (String.IsNullOrEmpty(Filename)) throw new ExportActionParamsValidationException(LOC.TEXT(LOC.ID.POPUP_EXPORT_ACTION_MISSING_FILE_NAME_ERROR));
            if (!Enum.IsDefined(typeof(ContentFormat), ContentFormat)) throw new ExportActionParamsValidationException(LOC.TEXT(LOC.ID.POPUP_EXPORT_ACTION_INVALID_CONTENT_FORMAT_ERROR, ContentFormat));
            
        }
        
        public ExportActionParams Clone()
        {
            // The id list is duplicated so that the clone and the original can change it
            // independently, and a null list becomes an empty one.
            return new ExportActionParams(Filename,ContentFormat, ActionIds != null ? new List<int>(ActionIds) : new List<int>());
        }
    }
}
