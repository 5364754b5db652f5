/*
 * Maps a report output parameter between its XML form, PXmlOutputParameter, and an API form. The
 * XML form encodes the type in the Input string, either as a fixed keyword such as "Number" or
 * "Renraro.LookUp.Bool", or as a two-part "feature.Kind" string that names a feature. Reading from
 * XML classifies Input into an OutputParameterType and, for features with selectable values,
 * rewrites each value in place into a selectable ID. ToModel reverses this: it rebuilds Input from
 * the type and FeatureId and turns int or long IDs back into values in the requested language.
 * Both directions need the specs handler, and reading also needs the feature lookup.
 */
using Renraro.Queries;
using Renraro.Queries.Xml;
using Renraro.Reporting;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Renraro.Model
{
    /// <summary>
    /// Defines an output parameter.
    /// </summary>
    public class APIReportOutputParameter
    {
        /// <summary>
        /// Unique parameter ID.
        /// </summary>
        public string Id { get; set; } = "";

        /// <summary>
        /// Idicates the output data type.
        /// </summary>
        public OutputParameterType ParameterType { get; set; }
        /// <summary>
        /// The raw type string from the XML form. ToModel reads its Kind part for Selectable
        /// parameters and returns it unchanged for Misc, so it must be kept alongside
        /// ParameterType.
        /// </summary>
        public string Input { get; set; } = "String";

        /// <summary>
        /// Contains one or mode values.
        /// </summary>
        public List<object> Values { get; set; } = new List<object>();

        /// <summary>
        /// For <see cref="OutputParameterType.FromParameter"/>, this defines the input parameter from which to retrieve the value.
        /// </summary>
        public string FromParameterName { get; set; }

        /// <summary>
        /// Indicate that the output parameter has multiple values. For <see cref="OutputParameterType.FromParameter"/>, this will return all the values from the associated input parameter.
        /// </summary>
        public bool Multi { get; set; }

        /// <summary>
        /// Dictates if the value should not be part of the XML file serialization.
        /// </summary>
        public bool Hide { get; set; }

        /// <summary>
        /// Indicates the <see cref="OutputParameterType"/> feature Id.
        /// </summary>
        public int? FeatureId { get; set; }

        /// <summary>
        /// Leaves the property defaults in place: an empty Id, Input "String" and an empty Values
        /// list.
        /// </summary>
        public APIReportOutputParameter()
        {

        }
        /// <summary>
        /// Constructs and object based on a PXM output parameter.
        /// </summary>
        /// <param name="pxmlOutputParameter">PXM parameters.</param>
        /// <param name="cFeatures"></param>
        /// <param name="specs"></param>
        public APIReportOutputParameter(PXmlOutputParameter pxmlOutputParameter, Pims.Dal.ICFeatures cFeatures, Pims.Dal.ISpecs specs)
        {
            Id = pxmlOutputParameter.Id;
            // Input must not be null, because the type conversion splits it.
            Input = pxmlOutputParameter.Input;
            // Values becomes a new list, so replacing its entries with IDs below does not change
            // the XML object's own value list.
            Values = pxmlOutputParameter.Values.Select(val => val.Value).ToList();
            int? featureId;
            // This must run after Values is set, because the conversion may replace its entries
            // with selectable IDs; it also supplies FeatureId through the out parameter.
            ParameterType = ConvertInputToParameterType(pxmlOutputParameter.Input, Values, cFeatures, specs, out featureId);
            this.FeatureId = featureId;
            FromParameterName = pxmlOutputParameter.FromParameterName;
            Multi = pxmlOutputParameter.Multi;
            Hide = pxmlOutputParameter.Hide;
        }

        /// <summary>
        /// Converts the API object into a PXM one.
        /// </summary>
        /// <param name="specs">PIM speciafication handler.</param>
        /// <returns>The PXM object.</returns>
        public PXmlOutputParameter ToModel(Pims.Dal.ISpecs specs, string language)
        {
            PXmlOutputParameter model = new PXmlOutputParameter();
            model.Id = Id;
            // This runs before Values is copied into model, because for Selectable parameters the
            // conversion replaces the ID entries of this object's Values list with looked-up
            // values. The copies below therefore carry the converted values, and this object's
            // list is changed as well.
            model.Input = this.ConvertParameterTypeToInput(ParameterType, FeatureId, this.Input, Values, specs, language);
            model.FromParameterName = FromParameterName;
            model.Multi = Multi;
            model.Hide = Hide;
            foreach (var val in Values)
            {
                // Each value gets its own wrapper, and the values keep their order.
                PXmlOutputParameterValue value = new PXmlOutputParameterValue();
                value.Value = val;
                model.Values.Add(value);
            }

            return model;
        }

        /// <summary>
        /// Tries case-insensitive exact keywords and two-part "feature.Kind" patterns in a fixed
        /// order; the first match wins and anything unmatched becomes Misc. For a feature pattern,
        /// it resolves the feature from the part before the dot and reports its ID through
        /// featureId, or -1 when the feature is not found. When that feature has selectable values,
        /// each value is replaced with its selectable ID, or with -1.
        /// </summary>
        private OutputParameterType ConvertInputToParameterType(string input, List<object> values, Pims.Dal.ICFeatures cFeatures, Pims.Dal.ISpecs specs, out int? featureId)
        {
            featureId = null;
            string typeAsString;
            OutputParameterType parameterType = OutputParameterType.String;
            Func<string, bool> compInput = s => string.Compare(input, s, StringComparison.InvariantCultureIgnoreCase) == 0;
            // Splitting on '.' gives, for example, ["Color","String"] for "Color.String".
            // "Renraro.LookUp.Bool" gives three parts, so the LookUp keywords can never match a
            // feature pattern.
            var lstInput = input.Split('.').ToList();
            // Returns the part before the dot only when input has exactly two parts and the second
            // equals targetValue, ignoring case; otherwise it returns "" and the branch is
            // skipped. For example, "12.number" with "Number" yields "12", and "a.b.String" yields
            // "".
            Func<string, string> parseFeatureRef = (targetValue) => lstInput.Count == 2 && (string.Compare(lstInput[1], targetValue, StringComparison.InvariantCultureIgnoreCase) == 0) ? lstInput[0] : "";
            if (compInput("String"))
            {
                parameterType = OutputParameterType.String;
            }
            else if (compInput("Number"))
            {
                parameterType = OutputParameterType.Number;
            }
            else if (compInput("Date"))
            {
                parameterType = OutputParameterType.Date;
            }
            else if (compInput("Text"))
            {
                parameterType = OutputParameterType.Text;
            }
            else if (compInput("Renraro.LookUp.Bool"))
            {
                parameterType = OutputParameterType.Bool;
            }
            else if (!string.IsNullOrEmpty(typeAsString = parseFeatureRef("String")))
            {
                // The reference may be a name or an id string. A null feature leaves the values
                // untouched and sets featureId to -1, but the type still becomes Selectable.
                var feature = cFeatures.GetCFeatureByNameOrId(typeAsString);
                // Values are converted only for features with selectable values; otherwise they
                // stay exactly as given.
                if (feature != null && feature.SelectValues == true)
                {
                    for (int i = 0; i < values.Count; i++)
                    {
                        int id = -1;
                        string val = null;
                        try
                        {
                            // A non-string value makes the cast throw; it is caught and treated as
                            // null, so that entry becomes -1.
                            val = (string)values[i];
                        }
                        catch (Exception)
                        {
                            val = null;
                        }
                        // Null and empty strings skip the lookup and store -1.
                        if (!string.IsNullOrEmpty(val))
                        {
                            id = specs.GetSelectableIDFromName(feature.ID, val, null);
                            // Lookup results of zero or below are normalized to -1, so each entry
                            // ends as a positive ID or -1. For example, a result of 0 becomes -1
                            // and a result of 17 stays 17.
                            id = (id <= 0) ? -1 : id;
                        }
                        // The entry is replaced in place, so the caller's list now holds ints
                        // instead of the original values.
                        values[i] = id;
                    }

                }
                featureId = feature != null ? feature.ID : -1;
                parameterType = OutputParameterType.Selectable;
            }
            else if (!string.IsNullOrEmpty(typeAsString = parseFeatureRef("Number")))
            {
                var feature = cFeatures.GetCFeatureByNameOrId(typeAsString);
                if (feature != null && feature.SelectValues == true)
                {
                    for (int i = 0; i < values.Count; i++)
                    {
                        int id = -1;
                        double? val;
                        try
                        {
                            object currentValue = values[i];
                            // DBNull and null give no number, and therefore -1 without a lookup.
                            if (currentValue is DBNull || currentValue == null)
                            {
                                val = null;
                            }
                            else
                            {
                                // The conversion uses the SQL number format provider, not the
                                // current culture. Values that fail to convert are caught below
                                // and become -1.
                                val = Convert.ToDouble(currentValue, Data.SqlFormatProvider.NumberFormatter);
                            }
                        }
                        catch (Exception)
                        {
                            val = null;
                        }
                        if (val.HasValue)
                        {
                            // The position of the argument tells the lookup which kind of value it
                            // gets: strings go first, numbers second, dates third and text fourth,
                            // as the other branches show.
                            id = specs.GetSelectableIDFromName(feature.ID, null, val, null);
                            id = (id <= 0) ? -1 : id;
                        }
                        values[i] = id;
                    }

                }
                featureId = feature != null ? feature.ID : -1;
                parameterType = OutputParameterType.Selectable;
            }
            else if (!string.IsNullOrEmpty(typeAsString = parseFeatureRef("Date")))
            {
                var feature = cFeatures.GetCFeatureByNameOrId(typeAsString);
                if (feature != null && feature.SelectValues == true)
                {
                    for (int i = 0; i < values.Count; i++)
                    {
                        int id = -1;
                        DateTime? val;
                        try
                        {
                            object currentValue = values[i];
                            // DateTime values are used directly; anything else goes through
                            // ConvertToDateTime, and if that throws, the entry becomes -1.
                            val = (currentValue is DateTime) ? (DateTime)currentValue : Data.DateTimeUtil.ConvertToDateTime(currentValue);
                        }
                        catch (Exception)
                        {
                            val = null;
                        }
                        if (val.HasValue)
                        {
                            id = specs.GetSelectableIDFromName(feature.ID, null, null, val);
                            id = (id <= 0) ? -1 : id;
                        }
                        values[i] = id;
                    }

                }
                featureId = feature != null ? feature.ID : -1;
                parameterType = OutputParameterType.Selectable;
            }
            else if (!string.IsNullOrEmpty(typeAsString = parseFeatureRef("Text")))
            {
                var feature = cFeatures.GetCFeatureByNameOrId(typeAsString);
                if (feature != null && feature.SelectValues == true)
                {

                    for (int i = 0; i < values.Count; i++)
                    {
                        int id = -1;
                        string val = null;
                        try
                        {
                            val = (string)values[i];
                        }
                        catch (Exception)
                        {
                            val = null;
                        }
                        // Unlike the String branch, an empty text still goes to the lookup; only
                        // null or a non-string value gives -1.
                        if (val != null)
                        {
                            id = specs.GetSelectableIDFromName(feature.ID, null, null, null, val);
                            id = (id <= 0) ? -1 : id;
                        }
                        values[i] = id;
                    }
                }
                featureId = feature != null ? feature.ID : -1;
                parameterType = OutputParameterType.Selectable;
            }
            else if (!string.IsNullOrEmpty(typeAsString = parseFeatureRef("Id")))
            {
                // The Id form only resolves featureId; the values are left unchanged.
                var feature = cFeatures.GetCFeatureByNameOrId(typeAsString);
                featureId = feature != null ? feature.ID : -1;
                parameterType = OutputParameterType.Selectable;
            }
            else if (compInput("Renraro.LookUp.FromParameter"))
            {
                parameterType = OutputParameterType.FromParameter;
            }
            else if (compInput("Renraro.LookUp.FilePath"))
            {
                parameterType = OutputParameterType.FilePath;
            }
            else if (compInput("Renraro.LookUp.DirectoryPath"))
            {
                parameterType = OutputParameterType.DirectoryPath;
            }
            else
            {
                // Unrecognised input becomes Misc, and ToModel later returns the original string
                // unchanged.
                parameterType = OutputParameterType.Misc;
            }
            return parameterType;
        }

        /// <summary>
        /// Builds the Input string from the type. Simple types give their keyword, prefixed with
        /// featureId and a dot when one is set. Bool and the LookUp types give their fixed names,
        /// and Misc returns input. Selectable with a featureId rebuilds "featureId.Kind", taking
        /// Kind from the old input and converting int or long IDs in values back into values in the
        /// given language.
        /// </summary>
        private string ConvertParameterTypeToInput(OutputParameterType parameterType, int? featureId, string input, List<object> values, Pims.Dal.ISpecs specs, string language)
        {
            // This default is used when no branch matches, for example Selectable with a null
            // featureId.
            string type = "String";
            var lstInput = input.Split('.').ToList();
            // True only for two-part input whose second part matches; three-part keyword input
            // never matches and falls through to the Id form.
            Func<string, bool> compInput = s => lstInput.Count == 2 && string.Compare(lstInput[1], s, StringComparison.InvariantCultureIgnoreCase) == 0;
            if (parameterType == OutputParameterType.String)
            {
                // For example, featureId 12 gives "12.String" and a null featureId gives "String".
                type = featureId == null ? "String" : string.Format("{0}.{1}", featureId, "String");
            }
            else if (parameterType == OutputParameterType.Number)
            {
                type = featureId == null ? "Number" : string.Format("{0}.{1}", featureId, "Number");
            }
            else if (parameterType == OutputParameterType.Date)
            {
                type = featureId == null ? "Date" : string.Format("{0}.{1}", featureId, "Date");
            }
            else if (parameterType == OutputParameterType.Text)
            {
                type = featureId == null ? "Text" : string.Format("{0}.{1}", featureId, "Text");
            }
            else if (parameterType == OutputParameterType.Bool)
            {
                type = "Renraro.LookUp.Bool";
            }
            else if (parameterType == OutputParameterType.Selectable && featureId != null)
            {
                // The Kind comes from the old input, while the name part is replaced by featureId.
                // For example, input "Color.String" with featureId 5 becomes "5.String".
                if (compInput("String"))
                {
                    for (int i = 0; i < values.Count; i++)
                    {
                        // IDs may arrive as long after JSON parsing, e.g. 42L becomes 42; any
                        // other non-int value was never mapped to an ID and is kept as it is.
                        if (!(values[i] is int || values[i] is long)) continue;
                        int val = values[i] is long ? (int)((long)values[i]) : (int)values[i];
                        // Entries are replaced in place, so this parameter's own Values change
                        // too. The -1 entries stored earlier for unresolved values are ints, so
                        // they are passed to the lookup as well.
                        values[i] = specs.GetSelectableStringValueFromId(featureId.Value, val, language);
                    }
                    type = string.Format("{0}.{1}", featureId, "String");
                }
                else if (compInput("Date"))
                {
                    for (int i = 0; i < values.Count; i++)
                    {
                        if (!(values[i] is int || values[i] is long)) continue;
                        int val = values[i] is long ? (int)((long)values[i]) : (int)values[i];
                        // This has the same in-place replacement as the String case, using the
                        // date lookup.
                        values[i] = specs.GetSelectableDateValueFromId(featureId.Value, val, language);
                    }
                    type = string.Format("{0}.{1}", featureId, "Date");
                }
                else if (compInput("Number"))
                {
                    for (int i = 0; i < values.Count; i++)
                    {
                        if (!(values[i] is int || values[i] is long)) continue;
                        int val = values[i] is long ? (int)((long)values[i]) : (int)values[i];
                        // This has the same in-place replacement, using the number lookup.
                        values[i] = specs.GetSelectableNumberValueFromId(featureId.Value, val, language);
                    }
                    type = string.Format("{0}.{1}", featureId, "Number");
                }
                else if (compInput("Text"))
                {
                    for (int i = 0; i < values.Count; i++)
                    {
                        if (!(values[i] is int || values[i] is long)) continue;
                        int val = values[i] is long ? (int)((long)values[i]) : (int)values[i];
                        // This has the same in-place replacement, using the text lookup.
                        values[i] = specs.GetSelectableTextValueFromId(featureId.Value, val, language);
                    }
                    type = string.Format("{0}.{1}", featureId, "Text");
                }
                else
                {
                    // Any other Kind, including input that was "x.Id" or did not have two parts,
                    // is written as "featureId.Id" and its values are left untouched.
                    type = string.Format("{0}.{1}", featureId, "Id");
                }
            }
            else if (parameterType == OutputParameterType.FromParameter)
            {
                type = "Renraro.LookUp.FromParameter";
            }
            else if (parameterType == OutputParameterType.FilePath)
            {
                type = "Renraro.LookUp.FilePath";
            }
            else if (parameterType == OutputParameterType.DirectoryPath)
            {
                type = "Renraro.LookUp.DirectoryPath";
            }
            else if (parameterType == OutputParameterType.Misc)
            {
                // Misc passes the original string through unchanged, so an unrecognised type
                // survives a round trip.
                type = input;
            }
            return type;
        }
    }
}
