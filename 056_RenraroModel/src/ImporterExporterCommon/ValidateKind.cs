namespace Renraro.Model.ImporterExporterCommon
{
    /// <summary>
    /// This is a different type from Renraro.Model.ValidateKind. Code that imports both namespaces
    /// has to qualify the name.
    /// </summary>
    public enum ValidateKind
    {
        DoNotValidate,
        DoValidate,
        No = DoNotValidate
    }
}
