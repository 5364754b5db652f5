/*
 * Builds AI prompts from a feature's formula and fills in values from the item it refers to. It
 * also maps import fields with the OpenAI service. getPromptValue checks that the feature is a
 * plain single string feature and parses the formula for the features it references. It loads
 * those features for one item and uses that item's display value as the prompt. The image and file
 * features found are then loaded and attached, and each binary ID in the prompt text is replaced
 * by its file name. ValueGeneration sends the resolved prompt to the service, while
 * ValueGenerationResolvedPrompt only returns it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Renraro.Ai.OpenAi.Models;
using Renraro.Ai.OpenAi.Services;
using Renraro.Lib.Exceptions;
using Renraro.Lib.Helper;
using Renraro.Localization;
using Renraro.Model;
using Renraro.Model.Threading;
using Pims;
using Pims.Api;
using Pims.Api.Queries;
using Pims.Dal;
using sxo = System.Xml.Linq;

namespace Renraro.Logic.AiIntegration
{
    public static class AiValueGenerationLogic
    {
        /// <summary>
        /// The result holds both the text the service generated and the prompt that was sent, so
        /// callers can show what produced the value.
        /// </summary>
        public static async Task<AiIntegrationValueGenerationResult> ValueGeneration(ISesInfo sesInfo, IOpenAIService openAIService, AiIntegrationValueGeneration valueGeneration)
        {
            ArgumentValidation.ThrowIfNull(openAIService, nameof(openAIService));

            var promptValue = getPromptValue(sesInfo, valueGeneration);
            return new AiIntegrationValueGenerationResult(await openAIService.GetValueGenerationAsync(promptValue), promptValue.PromptValue);
        }

        /// <summary>
        /// Resolves the prompt without calling the AI service; the generated value in the result is
        /// an empty string.
        /// </summary>
        public static AiIntegrationValueGenerationResult ValueGenerationResolvedPrompt(ISesInfo sesInfo, AiIntegrationValueGeneration valueGeneration)
        {
            var promptValue = getPromptValue(sesInfo, valueGeneration);
            return new AiIntegrationValueGenerationResult("", promptValue.PromptValue);
        }

        /// <summary>
        /// Throws a localized exception for each unsupported feature shape. The checks run in
        /// order: unknown ID, non-string type, select values, then multi values.
        /// </summary>
        private static AiIntegrationPromptValue getPromptValue(ISesInfo sesInfo, AiIntegrationValueGeneration valueGeneration)
        {
            ArgumentValidation.ThrowIfNull(sesInfo, nameof(sesInfo));
            ArgumentValidation.ThrowIfNull(valueGeneration, nameof(valueGeneration));

            if (!sesInfo.Cache.Features.TryGetValue(valueGeneration.FeatureId, out var dalFeature))
            {
                throw new AiIntegrationValidateFeatureIdException(LOC.TEXT(LOC.ID.AI_INTEGRATION_VALIDATE_FEATURE_ID));
            }

            // The cached definition is wrapped in a Feature with an empty list so its type and
            // value flags can be read.
            var feature = new Feature(dalFeature, new List<string>());
            // Both STRING and STRINGML pass; a number or image feature, for example, is rejected
            // here.
            if (feature.DataType != DataType.STRING && feature.DataType != DataType.STRINGML)
            {
                throw new AiIntegrationValidateOnlyStringException(LOC.TEXT(LOC.ID.AI_INTEGRATION_VALIDATE_ONLY_STRING));
            }

            if (feature.SelectValues)
            {
                throw new AiIntegrationValidateOnlyExplicitException(LOC.TEXT(LOC.ID.AI_INTEGRATION_VALIDATE_ONLY_EXPLICIT));
            }

            if (feature.MultiValues)
            {
                throw new AiIntegrationValidateOnlyExplicitException(LOC.TEXT(LOC.ID.AI_INTEGRATION_VALIDATE_ONLY_EXPLICIT_MULTIVALUE));
            }

            var displayValueFormatting = new DisplayValueFormatting(sesInfo);
            IValueBase valueBase;
            // A localizable feature stores the formula under the requested language only, while a
            // non-localizable one stores it as the default value. Either way FormulaFeatures can
            // parse it.
            if (feature.LocalizableValues)
            {
                var valueVariant = new ValueSingleVariant(feature);
                valueVariant.Set(valueGeneration.Language, valueGeneration.PromptFormula);
                valueBase = valueVariant;
            }
            else
            {
                valueBase = new ValueSingle(feature) { Default = valueGeneration.PromptFormula };
            }

            // When this returns null, the formula references no features, and the prompt stays the
            // raw formula text set just below.
            var featureNames = displayValueFormatting.FormulaFeatures(valueBase);

            var aiIntegrationPromptValue = new AiIntegrationPromptValue() { PromptValue = valueGeneration.PromptFormula };

            if (featureNames != null)
            {
                // The query selects the target feature plus every referenced feature, in the
                // requested language, from all tables, limited to the single row whose id equals
                // the item ID.
                var xquery = new XElement("Query",
                    new XElement("Select",
                        new XAttribute("languages", valueGeneration.Language),
                        new XElement("Feature", new XAttribute("id", feature.ID)),
                        featureNames.Select(fn => new XElement("Feature", new XAttribute("id", fn)))),
                    new XElement("From", new XAttribute("id", "*")),
                    new XElement("Where",
                        new XElement("Clause", new XAttribute("id", "id"), new XAttribute("operator", "="), new XAttribute("value", valueGeneration.ItemId))));

                // SecurityHandling.Secure is passed, so the query applies the session's access
                // rules; rows the user cannot read do not come back.
                var xqueryResult = sesInfo.DAL.Table.ExecuteQuery(new PXmlQuery(xquery), SecurityHandling.Secure);
                // Only the row marked InFocus is used. If none is found, the prompt stays the
                // unresolved formula and no images or files are attached.
                var row = xqueryResult.Rows.FirstOrDefault(x => x.InFocus);
                if (row != null)
                {
                    displayValueFormatting.UpdateDisplayValues(valueBase, row);
                    // The prompt becomes the target feature's display value in the requested
                    // language, which now has the referenced values filled in.
                    aiIntegrationPromptValue.PromptValue = $"{row.GetDisplayValue(feature, valueGeneration.Language)}";
                    // The helpers read the row for any image or file feature referenced.
                    getPromptImages(sesInfo, featureNames, aiIntegrationPromptValue, row);
                    getPromptFiles(sesInfo, featureNames, aiIntegrationPromptValue, row);
                }
            }

            return aiIntegrationPromptValue;
        }

        /// <summary>
        /// Scans only the referenced features whose cached type is IMAGE. Every binary found in any
        /// of the four value shapes is passed to addBinaryImage, so a multi-variant value adds one
        /// image per entry in each language.
        /// </summary>
        private static void getPromptImages(ISesInfo sesInfo, List<string> featureNames, AiIntegrationPromptValue promptValue, PRow row)
        {
            foreach (var featureName in featureNames)
            {
                if (sesInfo.Cache.Features.TryGetValue(featureName, out var feature) && feature.DataType == DataType.IMAGE)
                {
                    var feat = new Feature(feature, new List<string>());

                    // A feature that is the row's own base feature is read from FeatureValue
                    // rather than the indexer.
                    var value = feat.ID == row.FeatureBase.ID ? row.FeatureValue : row[feat];
                    if (value != null)
                    {
                        if (value.IsValueSingle)
                        {
                            addBinaryImage(sesInfo, promptValue, value.AsValueSingle.BinaryID.Value);
                        }
                        else if (value.IsValueSingleVariant)
                        {
                            foreach (var singleVariant in value.AsValueSingleVariant)
                            {
                                addBinaryImage(sesInfo, promptValue, singleVariant.Value.BinaryID.Value);
                            }
                        }
                        else if (value.IsValueMultiple)
                        {
                            foreach (var singleMultiple in value.AsValueMultiple)
                            {
                                addBinaryImage(sesInfo, promptValue, singleMultiple.BinaryID.Value);
                            }
                        }
                        else if (value.IsValueMultiVariant)
                        {
                            foreach (var multiVariant in value.AsValueMultiVariant.Values)
                            {
                                foreach (var single in multiVariant)
                                {
                                    addBinaryImage(sesInfo, promptValue, single.BinaryID.Value);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same walk as getPromptImages, but for FILE features, and each binary goes to
        /// addBinaryFile so it lands in Files instead of Images.
        /// </summary>
        private static void getPromptFiles(ISesInfo sesInfo, List<string> featureNames, AiIntegrationPromptValue promptValue, PRow row)
        {
            foreach (var featureName in featureNames)
            {
                if (sesInfo.Cache.Features.TryGetValue(featureName, out var feature) && feature.DataType == DataType.FILE)
                {
                    var feat = new Feature(feature, new List<string>());

                    var value = feat.ID == row.FeatureBase.ID ? row.FeatureValue : row[feat];
                    if (value != null)
                    {
                        if (value.IsValueSingle)
                        {
                            addBinaryFile(sesInfo, promptValue, value.AsValueSingle.BinaryID.Value);
                        }
                        else if (value.IsValueSingleVariant)
                        {
                            foreach (var singleVariant in value.AsValueSingleVariant)
                            {
                                addBinaryFile(sesInfo, promptValue, singleVariant.Value.BinaryID.Value);
                            }
                        }
                        else if (value.IsValueMultiple)
                        {
                            foreach (var singleMultiple in value.AsValueMultiple)
                            {
                                addBinaryFile(sesInfo, promptValue, singleMultiple.BinaryID.Value);
                            }
                        }
                        else if (value.IsValueMultiVariant)
                        {
                            foreach (var multiVariant in value.AsValueMultiVariant.Values)
                            {
                                foreach (var single in multiVariant)
                                {
                                    addBinaryFile(sesInfo, promptValue, single.BinaryID.Value);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the binary at Normal image size, adds it to Images and rewrites the prompt.
        /// Wherever the binary ID appears as text, it is replaced by "name.extension", so the
        /// prompt refers to the attachment by its file name.
        /// </summary>
        private static void addBinaryImage(ISesInfo sesInfo, AiIntegrationPromptValue promptValue, Guid binaryID)
        {
            var image = sesInfo.DAL.Binaries.GetBinaryData(binaryID, getData: true, imageSize: ImageSize.Normal);
            var file = new AiIntegrationFile()
            {
                RenraroId = image.ID,
                FileName = image.FileName + "." + image.FileExtension,
                FileData = image.Data
            };
            promptValue.Images.Add(file);
            // Replace changes every occurrence of the ID, so a binary referenced twice is renamed
            // in both places.
            promptValue.PromptValue = promptValue.PromptValue.Replace($"{file.RenraroId}", file.FileName);
        }

        /// <summary>
        /// Like addBinaryImage, but loads with ImageSize.Small and adds to Files.
        /// </summary>
        private static void addBinaryFile(ISesInfo sesInfo, AiIntegrationPromptValue promptValue, Guid binaryID)
        {
            var document = sesInfo.DAL.Binaries.GetBinaryData(binaryID, getData: true, imageSize: ImageSize.Small);
            var file = new AiIntegrationFile()
            {
                RenraroId = document.ID,
                FileName = document.FileName + "." + document.FileExtension,
                FileData = document.Data
            };
            promptValue.Files.Add(file);
            promptValue.PromptValue = promptValue.PromptValue.Replace($"{file.RenraroId}", file.FileName);
        }

        /// <summary>
        /// Sends the existing mappings, a description of each target feature and the active
        /// language codes to the service. The mappings it returns replace those in the settings.
        /// </summary>
        public static async Task<Model.ImporterStandardItems.IImportStandardItemsSettings> ImportAiMapper(ISesInfo sesInfo, IOpenAIService openAIService, List<ICFeature> features, Model.ImporterStandardItems.IImportStandardItemsSettings defaultImportSettings)
        {
            ArgumentValidation.ThrowIfNull(sesInfo, nameof(sesInfo));
            ArgumentValidation.ThrowIfNull(openAIService, nameof(openAIService));
            ArgumentValidation.ThrowIfNull(features, nameof(features));
            ArgumentValidation.ThrowIfNull(defaultImportSettings, nameof(defaultImportSettings));

            var featureModel = new List<FeatureModel>();
            foreach (var feature in features)
            {
                // IncludeLanguageCode mirrors LocalizableValues, and the caption uses the current
                // user's data language.
                featureModel.Add(new FeatureModel()
                {
                    FieldName = feature.Name,
                    FieldCaption = feature.GetCaption(sesInfo.CommonUserInfo.DataLanguage),
                    IncludeLanguageCode = feature.LocalizableValues
                });
            }

            // result and defaultImportSettings are the same object, so the new mappings are
            // written onto the caller's settings, and that same instance is returned.
            var result = defaultImportSettings;
            var res = await openAIService.GetMapping(defaultImportSettings.Mappings, featureModel, sesInfo.Cache.ActiveLanguages.Select(i => i.MSCodeXP).ToList());
            result.Mappings = res;

            return defaultImportSettings;
        }
    }
}
