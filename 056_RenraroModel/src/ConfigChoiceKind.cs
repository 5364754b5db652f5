namespace Renraro.Model
{
    /// <summary>The kinds of configuration choices a configuration node can be edited for.</summary>
    public enum ConfigChoiceKind
    {
        Hide,
        SetReadOnly,
        SetReadOnlyInApiSelection,
        SetReadOnlyRelation,
        SetRelationTypeAsReadOnly,
        SetAccess
    }
}
