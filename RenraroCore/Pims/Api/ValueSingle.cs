using System;

namespace Pims.Api
{
    /// <summary>One value: a text or typed value (Default), or a binary (image/file) by id.</summary>
    public class ValueSingle : ValueBase
    {
        public ValueSingle(IFeature feature) : base(feature)
        {
        }

        public ValueSingle(IFeature feature, string text) : base(feature)
        {
            Default = text;
        }

        public ValueSingle(IFeature feature, bool value) : base(feature)
        {
            Boolean = value;
            Default = value ? "1" : "0";
        }

        private string text;

        /// <summary>
        /// The text of a text value (long texts, scripts): the value's text unless a text is set
        /// beside it (a named query keeps its name in String and its query in Text).
        /// </summary>
        public string Text { get => text ?? String; set => text = value; }
        public bool? Boolean { get; set; }
        /// <summary>For selectable values: the selected item's id.</summary>
        public int? Item { get; set; }

        /// <summary>
        /// The value: text as read from the store, or the number, date or yes/no an import set; a binary's
        /// id (a Guid) goes to <see cref="BinaryID"/>, and is the value while no text is set.
        /// </summary>
        public object Default
        {
            get => mDefault ?? BinaryID;
            set
            {
                if (value is Guid binaryId)
                    BinaryID = binaryId;
                else
                    mDefault = value;
            }
        }
        private object mDefault;
        /// <summary>The value as text (see <see cref="ToDefaultText"/>).</summary>
        public string String { get => ToDefaultText(Default); set => Default = value; }
        public Guid? BinaryID { get; set; }
        public string FileName { get; set; }
        public string FileExtension { get; set; }
        /// <summary>A binary's size in bytes and checksum, when known.</summary>
        public long? FileSize { get; set; }
        public int? CheckSum { get; set; }
        public DateTime? ModifiedDate { get; set; }
        /// <summary>The value's place among the values of a sortable multi-value feature.</summary>
        public int? Sequence { get; set; }

        /// <summary>A number value (its text read in the invariant culture), else null.</summary>
        public double? Number => Default is double value ? value : double.TryParse(String, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double number) ? number : null;

        /// <summary>A date value (its text read as an ISO date), else null.</summary>
        public DateTime? Date => Default is DateTime value ? value : DateTime.TryParse(String, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime date) ? date : null;

        /// <summary>
        /// The text a value is kept as: numbers round-trip in the invariant culture, dates as
        /// yyyy-MM-dd (with the time when there is one), yes/no as 1/0.
        /// </summary>
        public static string ToDefaultText(object value)
        {
            switch (value)
            {
                case null:
                    return null;
                case string text:
                    return text;
                case double number:
                    return number.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
                case DateTime date:
                    return date.ToString(date.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                case bool yes:
                    return yes ? "1" : "0";
                default:
                    return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        public override System.Collections.Generic.IEnumerable<ValueSingle> GetSingles(string language) => new[] { this };

        public override System.Collections.Generic.IEnumerable<ValueSingle> GetSinglesLanguageInvariant() => new[] { this };

        public override string GetString(string language) => BinaryID.HasValue && Default == null ? BinaryID.Value.ToString() : String;
    }
}
