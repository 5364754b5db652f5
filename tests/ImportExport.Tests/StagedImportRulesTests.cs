using System;
using System.Collections.Generic;
using Pims.Dal;
using Renraro.CommonImportExport;
using Renraro.ImporterCommon;
using Renraro.Model;
using Renraro.Model.ImporterCommon;
using Renraro.Model.ImporterExporterCommon;
using Renraro.Model.ImporterStandardItems;
using Xunit;

namespace ImportExport.Tests
{
    /// <summary>The staged import's rules (054): reading cells as values, key and data-type checks, validation, column headers.</summary>
    public class StagedImportRulesTests
    {
        private static readonly Cell cell = new Cell(2, 3, CellKind.DataTable);

        private static readonly CFeatures features = new CFeatures(new ICFeature[]
        {
            new CFeature { ID = 1, Name = "Product", DataType = DataType.Numeric },
            new CFeature { ID = 2, Name = "Colors", DataType = DataType.String, MultiValues = true },
            new CFeature { ID = 3, Name = "Homepage", DataType = DataType.Url },
            new CFeature { ID = 4, Name = "Category", DataType = DataType.Picklist, SelectValues = true },
            new CFeature { ID = 5, Name = "Pieces", DataType = DataType.Int }
        });

        [Fact]
        public void CellValues_AreReadInTheImportFormats_AndCellsThatCannotBeReadFailWithTheirCell()
        {
            var converter = new StandardItemsTypesConverter(ImportDateFormat.ddMMyyyy, new NumberFormatParams(",", "."));

            Assert.Equal(1234.5, TypeConversionUtil.GetImportValues("1.234,5", DataType.Numeric, MultiValueHierarchyKind.None, converter, "Weight", cell)[0].Default);
            Assert.Equal(new DateTime(2024, 12, 31), TypeConversionUtil.GetImportValues("31-12-2024", DataType.Date, MultiValueHierarchyKind.None, converter, "Launch", cell)[0].Default);
            Assert.Equal(new object[] { "Red", "Blue;Green" }, TypeConversionUtil.GetImportValues(@"Red;Blue\;Green", DataType.String, MultiValueHierarchyKind.MultiValue, converter, "Colors", cell).ConvertAll(v => v.Default));

            var notANumber = Assert.Throws<PImportStringValueCannotBeInterpretedAsDataType>(() => TypeConversionUtil.GetImportValues("heavy", DataType.Numeric, MultiValueHierarchyKind.None, converter, "Weight", cell));
            Assert.Same(cell, notANumber.DataTableCell);
            Assert.Throws<PImportStringValueCannotBeInterpretedAsDataType>(() => TypeConversionUtil.GetImportValues("2024-12-31", DataType.Date, MultiValueHierarchyKind.None, new StandardItemsTypesConverter(ImportDateFormat.none, null), "Launch", cell));
            Assert.Throws<PImportIncompatibleType>(() => TypeConversionUtil.GetImportValues(2.0, DataType.Boolean, MultiValueHierarchyKind.None, converter, "Active", cell));
            Assert.Throws<PImportMultiValueContainsBlank>(() => TypeConversionUtil.GetImportValues("Red;;Blue", DataType.String, MultiValueHierarchyKind.MultiValue, converter, "Colors", cell));
            Assert.Throws<PImportHierarchicalValueContainsBlank>(() => TypeConversionUtil.GetImportValues("Chairs||Armchairs", DataType.Picklist, MultiValueHierarchyKind.Hierarchical, converter, "Category", cell));
        }

        [Fact]
        public void KeyAndDataTypeChecks_RefuseWhatTheImportCannotKeyOrHold()
        {
            ICFeature product = features.GetByID(1), colors = features.GetByID(2), category = features.GetByID(4);

            Assert.True(KeySupportedUtil.CanFeatureBeUsedAsKeyFeature(product, product));
            Assert.False(KeySupportedUtil.CanFeatureBeUsedAsKeyFeature(product, colors));
            Assert.False(KeySupportedUtil.CanFeatureBeUsedAsKeyFeature(product, category));

            Assert.Throws<PImportDataTypeIsNotSupportedByImport>(() => DataTypeSupportedUtil.ThrowIfDataTypeNotSupported(ImporterKind.Standard, colors, 1));
            Assert.Throws<PImportDataTypeIsNotSupportedAsSelectableByImport>(() => DataTypeSupportedUtil.ThrowIfDataTypeNotSupported(ImporterKind.SupplierImport, category, 3));
            DataTypeSupportedUtil.ThrowIfDataTypeNotSupported(ImporterKind.Standard, category, 3);
        }

        [Fact]
        public void Validation_FailsOnTheFirstInvalidValue_UnlessValidationIsOff()
        {
            var values = new List<ImportValue> { new ImportValue("https://example.invalid/chair"), new ImportValue("chair page"), new ImportValue("also not a url") };

            Assert.Equal(StateOfValidation.Failed, FeatureValidationUtil.ValidateImportValues(values, features.GetByID(3), BaseKind.IsNotBase,
                ValidationViolationHandling.Fail, features, out string failing, out ImportValue firstFailing));
            Assert.Equal(("chair page", "chair page"), (failing, (string)firstFailing.Default));
            Assert.Equal(StateOfValidation.Failed, FeatureValidationUtil.ValidateImportValues(new List<ImportValue> { new ImportValue(2.5) }, features.GetByID(5), BaseKind.IsNotBase,
                ValidationViolationHandling.Fail, features, out _, out _));
            Assert.Equal(StateOfValidation.Unset, FeatureValidationUtil.ValidateImportValues(values, features.GetByID(3), BaseKind.IsNotBase,
                ValidationViolationHandling.None, features, out _, out _));
        }

        [Fact]
        public void ColumnHeaders_NameFeatureLanguageCommentAndIdDesignator_AndParentDesignatorsAreNoFeature()
        {
            FeatureNameLanguageExt header = FeatureNameLanguageUtil.CreateFeatureNameLanguageFromColumnName(features, "#Category_en.Id", "Product");
            Assert.Equal(("Category", "en", true, true), (header.Name, header.Language, header.IsCommentedOut, header.HasIdDesignator));
            Assert.Equal("Product", FeatureNameLanguageUtil.CreateFeatureNameLanguageFromColumnName(features, "_Value", "Product").Name);
            Assert.Equal(("Homepage", ""), (FeatureNameLanguageUtil.CreateFeatureNameLanguageFromColumnName(features, "3", "Product").Name, FeatureNameLanguageUtil.CreateFeatureNameLanguageFromColumnName(features, "3", "Product").Language));
            Assert.Throws<PImportInternalException>(() => FeatureNameLanguageUtil.CreateFeatureNameLanguageFromColumnName(features, "_Parent", "Product"));
        }
    }
}
