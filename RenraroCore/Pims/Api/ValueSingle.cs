using System;

namespace Pims.Api
{
    /// <summary>One value: a text (Default), or a binary (image/file) by id.</summary>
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

        /// <summary>The text of a text value (long texts, scripts).</summary>
        public string Text { get => Default; set => Default = value; }
        public bool? Boolean { get; set; }
        /// <summary>For selectable values: the selected item's id.</summary>
        public int? Item { get; set; }

        public string Default { get; set; }
        public string String { get => Default; set => Default = value; }
        public Guid? BinaryID { get; set; }
        public string FileName { get; set; }
        public string FileExtension { get; set; }

        public override System.Collections.Generic.IEnumerable<ValueSingle> GetSingles(string language) => new[] { this };

        public override System.Collections.Generic.IEnumerable<ValueSingle> GetSinglesLanguageInvariant() => new[] { this };

        public override string GetString(string language) => BinaryID.HasValue && Default == null ? BinaryID.Value.ToString() : Default;
    }
}
