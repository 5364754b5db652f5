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
    }
}
