using Renraro.Model;

namespace Pims.Dal
{
    /// <summary>A node of a feature configuration tree.</summary>
    public interface ICConfig
    {
        int ID { get; }
        int ParentID { get; }
        CConfigNodeType NodeType { get; }
        ICFeature RefFeature { get; }
        ConfigChoice Choices { get; }
        /// <summary>The node's feature and language (nodes here are for all languages).</summary>
#if NETFRAMEWORK
        ICConfigSpec Spec { get; }
#else
        ICConfigSpec Spec => new CConfigSpec(RefFeature, "");
#endif
    }
}
