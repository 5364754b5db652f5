using System.Collections.Generic;
using Pims.Dal;
using Renraro.Model;

namespace Pims.Api
{
    /// <summary>A feature as used in a query result, for the given languages.</summary>
    public class Feature : IFeature
    {
        public Feature(ICFeature cFeature, List<string> languages)
        {
            CFeature = cFeature;
            Languages = languages ?? new List<string>();
        }

        public ICFeature CFeature { get; }
        public List<string> Languages { get; }
        public int ID => CFeature.ID;
        public string Name => CFeature.Name;
        public DataType DataType => CFeature.DataType;
        public bool SelectValues => CFeature.SelectValues;
        public bool MultiValues => CFeature.MultiValues;
        public bool LocalizableValues => CFeature.LocalizableValues;
    }
}
