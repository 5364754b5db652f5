using Pims.Dal;
using Renraro.Model;

namespace Pims.Api
{
    /// <summary>A feature (column) of a query result.</summary>
    public interface IFeature : IFeatureBase
    {
        new int ID { get; }
        string Name { get; }
        DataType DataType { get; }
        bool SelectValues { get; }
        bool MultiValues { get; }
        bool LocalizableValues { get; }
        ICFeature CFeature { get; }
        /// <summary>Images and files: values are binaries.</summary>
        /// <summary>0 for features that hold no stored values (actions); 1 for all others.</summary>
#if NETFRAMEWORK
        // .NET Framework has no default interface members: Feature gives these there.
        int SRDKind { get; }
        bool CustomOrdering { get; }
        bool IsBinary { get; }
        bool Sortable { get; }
#else
        int SRDKind => CFeature != null && CFeature.IsAction ? 0 : 1;
        /// <summary>Whether the user orders the values (else they are sorted).</summary>
        bool CustomOrdering => CFeature != null && CFeature.CanOrderValues;
        bool IsBinary => DataType == DataType.Image || DataType == DataType.File;
        /// <summary>Whether the values of a multi-value feature keep an order (a sequence).</summary>
        bool Sortable => CustomOrdering;
#endif
    }
}
