/*
 * Defines the exceptions of the supplier-items export. Every type derives from the abstract
 * PExportBaseException, directly or through PExportFeatureNameBaseException, so one catch of the
 * base type handles them all. Most types only pass their message on. Two build a longer message:
 * one appends a feature name and one appends a list of files.
 */
using System;
using Renraro.Lib.Utility;

namespace Renraro.ExporterSupplierItems
{
    /* Exceptions */
    public abstract class PExportBaseException : Exception
    {
        public PExportBaseException(string message) : base(message)
        {}
    }
    /// <summary>
    /// Abstract, so only its concrete subclasses are thrown; it adds the feature name both to the
    /// message text and as a separate field.
    /// </summary>
    public abstract class PExportFeatureNameBaseException : PExportBaseException
    {
        /* Fields */
        public readonly string FeatureName;

        /// <summary>
        /// Builds the message on a new line, e.g. message "Cannot export" and featureName "Color"
        /// give "Cannot export\r\nFeature Color."; FeatureName keeps the bare name so handlers need
        /// not parse the text.
        /// </summary>
        public PExportFeatureNameBaseException(string message, string featureName) :
            base($"{message}\r\nFeature {featureName}.")
        {
            FeatureName = featureName;
        }
    }
    public class PExportProductFeatureNotSet : PExportBaseException
    {
        public PExportProductFeatureNotSet(string message) : base(message)
        {}
    }
    public class PExportCategoryFeatureNotSet : PExportBaseException
    {
        public PExportCategoryFeatureNotSet(string message) : base(message)
        {}
    }
    public class PExportSupplierIdentifierFeatureNotSet : PExportBaseException
    {
        public PExportSupplierIdentifierFeatureNotSet(string message) : base(message)
        {}
    }
    public class PExportSupplierKeyFeatureNotSet : PExportBaseException
    {
        public PExportSupplierKeyFeatureNotSet(string message) : base(message)
        {}
    }
    public class PExportCanOnlyExportFromSupplierItemsRepository : PExportBaseException
    {
        public PExportCanOnlyExportFromSupplierItemsRepository(string message) : base(message)
        {}
    }
    public class PExportACultureMustBeSupplied : PExportBaseException
    {
        public PExportACultureMustBeSupplied(string message) : base(message)
        {}
    }
    public class PExportPTableMustContainSupplierKeyFeature : PExportBaseException
    {
        public PExportPTableMustContainSupplierKeyFeature(string message) : base(message)
        {}
    }
    public class PExportCantExportLocalizableFeatureWhenNoLanguages : PExportFeatureNameBaseException
    {
        public PExportCantExportLocalizableFeatureWhenNoLanguages(string message, string featureName) :
            base(message, featureName)
        {}
    }
    public class PExportFileAssetTooLarge : PExportBaseException
    {
        /// <summary>
        /// string.Join writes each entry's ToString output separated by ", ". With two files A and
        /// B the text is message, then CRLF, then "A, B". An empty list leaves the message followed
        /// by a bare CRLF.
        /// </summary>
        public PExportFileAssetTooLarge(string message,
                System.Collections.Generic.List<Renraro.ExporterCommon.FileInformation> fileInformations) :
            base($"{message}\r\n{string.Join(", ", fileInformations)}")
        {}
    }
    public class PExportedAssetFileBecomesTooLarge : PExportBaseException
    {
        public PExportedAssetFileBecomesTooLarge(string message) : base(message)
        {}
    }
    public class PExportUnknownOrganization : PExportBaseException
    {
        public PExportUnknownOrganization(string message) : base(message)
        {}
    }
    public class PExportTooManyNonEmptyDataCells : PExportBaseException
    {
        public PExportTooManyNonEmptyDataCells(string message) : base(message)
        {}
    }
    public class PExportOrganizationNotAssignedASupplierIdentifierItem : PExportBaseException
    {
        public PExportOrganizationNotAssignedASupplierIdentifierItem(string message) : base(message)
        {}
    }
    public class PExportSupplierIdentifierIsEmptyOrItemDoesNotExist : PExportBaseException
    {
        public PExportSupplierIdentifierIsEmptyOrItemDoesNotExist(string message) : base(message)
        {}
    }
    public class PExportSupplierIdentifierHasNoValueForItem : PExportBaseException
    {
        public PExportSupplierIdentifierHasNoValueForItem(string message) : base(message)
        {}
    }
    public class PExportSupplierKeyHasNoValueForItem : PExportBaseException
    {
        public PExportSupplierKeyHasNoValueForItem(string message) : base(message)
        {}
    }
}
