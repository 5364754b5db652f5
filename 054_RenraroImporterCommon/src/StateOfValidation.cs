namespace Renraro.ImporterCommon
{
    /// <summary>
    /// The outcome of validating import values against a feature, and what the importer does when
    /// they do not validate. Several members are other names of the same outcomes: nothing
    /// validated (Unset), all values valid (Ok), a value invalid for the feature (Failed).
    /// </summary>
    public enum StateOfValidation
    {
        Unset,
        Ok,
        Failed,
        BreaksTextLengthRestriction,
        InvalidValueForFeature = Failed,
        DoesNotValidateSoSkip = Unset,
        ImportAllOrSkipIfAnyDoesNotValidate = Ok,
        NotValidatedSoFail = Failed
    }
}
