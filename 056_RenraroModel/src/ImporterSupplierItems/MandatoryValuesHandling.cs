namespace Renraro.Model.ImporterSupplierItems
{
    /// <summary>
    /// Ignore is 0, so blanks overwrite values by default.
    /// </summary>
    public enum MandatoryValuesHandling
    {
        /// <summary>
        /// Ignore mandatory values when importing, if the supplier leaves a mandatory cell blank then it is blanked in renraro too.
        /// </summary>
        Ignore,
        /// <summary>
        /// Enforcing mandatory values leads the importer/supplier to validate mandatory values an error message will be displayed for that specific sheet/row if the value is missing
        /// </summary>
        Enforce
    }
}
