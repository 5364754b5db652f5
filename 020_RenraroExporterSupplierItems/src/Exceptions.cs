/*
 * Defines the exception types the export can raise. All of them derive from the abstract
 * PExportBaseException, so one handler can catch any export failure while the type still tells the
 * cases apart. Most types only pass their message through. Two add detail: the feature-name base
 * appends the offending feature name to the message and keeps it in a field, and the asset-size
 * type appends a list of the files involved.
 */
using System;
using System.Collections.Generic;

namespace Renraro.ExporterSupplierItems
{
    public abstract class PExportBaseException : Exception
    {
        public PExportBaseException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Adds a new line and the feature name to the message. For example, message "Cannot export"
    /// with featureName "Colour" becomes "Cannot export", a newline, then "Feature Colour.".
    /// </summary>
    public abstract class PExportFeatureNameBaseException : PExportBaseException
    {
        /// <summary>
        /// Kept separately so handlers can read the feature name without parsing the message.
        /// </summary>
        public readonly string FeatureName;

        public PExportFeatureNameBaseException(string message, string featureName)
            : base(message + $"{Environment.NewLine}Feature {featureName}.")
        {
            FeatureName = featureName;
        }
    }

    /// <summary>
    /// Carries only its message; the type alone identifies the failure.
    /// </summary>
    public class PExportProductFeatureNotSet : PExportBaseException
    {
        public PExportProductFeatureNotSet(string message)
            : base(message)
        {
        }
    }

    public class PExportCategoryFeatureNotSet : PExportBaseException
    {
        public PExportCategoryFeatureNotSet(string message)
            : base(message)
        {
        }
    }



    public class PExportSupplierIdentifierFeatureNotSet : PExportBaseException
    {
        public PExportSupplierIdentifierFeatureNotSet(string message)
            : base(message)
        {
        }
    }

    public class PExportSupplierKeyFeatureNotSet : PExportBaseException
    {
        public PExportSupplierKeyFeatureNotSet(string message)
            : base(message)
        {
        }
    }

    public class PExportCanOnlyExportFromSupplierItemsRepository : PExportBaseException
    {
        public PExportCanOnlyExportFromSupplierItemsRepository(string message)
            : base(message)
        {
        }
    }

    public class PExportACultureMustBeSupplied : PExportBaseException
    {
        public PExportACultureMustBeSupplied(string message)
            : base(message)
        {
        }
    }

    public class PExportPTableMustContainSupplierKeyFeature : PExportBaseException
    {
        public PExportPTableMustContainSupplierKeyFeature(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// This type and PExportSelectableBinariesAreNotSupported both inherit the feature-name suffix
    /// and field.
    /// </summary>
    public class PExportCantExportLocalizableFeatureWhenNoLanguages : PExportFeatureNameBaseException
    {
        public PExportCantExportLocalizableFeatureWhenNoLanguages(string message, string featureName)
            : base(message, featureName)
        {
        }
    }

    public class PExportSelectableBinariesAreNotSupported : PExportFeatureNameBaseException
    {
        public PExportSelectableBinariesAreNotSupported(string message, string featureName)
            : base(message, featureName)
        {
        }
    }

    /// <summary>
    /// Appends each FileInformation's ToString on a new line after the message, joined by a comma
    /// and space. The list is read only to build this text and is not stored.
    /// </summary>
    public class PExportFileAssetTooLarge : PExportBaseException
    {
        public PExportFileAssetTooLarge(string message, List<FileInformation> fileInformations)
            : base(message + $"{Environment.NewLine}{string.Join(", ", fileInformations)}")
        {
        }
    }

    /// <summary>
    /// Thrown by createZippedBinariesStream once the zip being built exceeds the configured limit
    /// on compressed size.
    /// </summary>
    public class PExportedAssetFileBecomesTooLarge : PExportBaseException
    {
        public PExportedAssetFileBecomesTooLarge(string message)
            : base(message)
        {
        }
    }

    public class PExportUnknownOrganization : PExportBaseException
    {
        public PExportUnknownOrganization(string message)
            : base(message)
        {
        }
    }

    public class PExportTooManyNonEmptyDataCells : PExportBaseException
    {
        public PExportTooManyNonEmptyDataCells(string message)
            : base(message)
        {
        }
    }

    public class PExportOrganizationNotAssignedASupplierIdentifierItem : PExportBaseException
    {
        public PExportOrganizationNotAssignedASupplierIdentifierItem(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Thrown by assignSupplierIdentifierToCell when the row's organization yields an empty or null
    /// supplier identifier. The message names the organization and its abbreviation.
    /// </summary>
    public class PExportSupplierIdentifierIsEmptyOrItemDoesNotExist : PExportBaseException
    {
        public PExportSupplierIdentifierIsEmptyOrItemDoesNotExist(string message)
            : base(message)
        {
        }
    }

    public class PExportSupplierIdentifierHasNoValueForItem : PExportBaseException
    {
        public PExportSupplierIdentifierHasNoValueForItem(string message)
            : base(message)
        {
        }
    }

    public class PExportSupplierKeyHasNoValueForItem : PExportBaseException
    {
        public PExportSupplierKeyHasNoValueForItem(string message)
            : base(message)
        {
        }
    }
}
