/*
 * Two options, Ignore (0) and Enforce (1), in the same order as MandatoryValuesHandling.
 */
namespace Renraro.Model.ImporterSupplierItems
{
    public enum MissingMandatoryOption
    {
        Ignore,
        Enforce
    }
}
