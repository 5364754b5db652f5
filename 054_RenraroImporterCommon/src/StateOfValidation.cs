namespace Renraro.ImporterCommon
{
    /// <summary>
    /// The outcome of validating import values against a feature, and what the importer does when
    /// they do not validate.
    /// </summary>
    public enum StateOfValidation
    {
        Unset,
        Ok,
        Failed,
        BreaksTextLengthRestriction,
        InvalidValueForFeature,
        DoesNotValidateSoSkip,
        ImportAllOrSkipIfAnyDoesNotValidate,
        NotValidatedSoFail
    }
}
