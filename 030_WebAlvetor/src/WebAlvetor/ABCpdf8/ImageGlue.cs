/*
 * Holds the settings for an object embedded in HTML and the parameters passed to it. HtmlParameter
 * pairs a string value with a conversion type and converts to and from HtmlParameterStruct, which
 * carries the conversion as an int. HtmlEmbedInfo gets its case-sensitivity flag and parameter
 * dictionary at construction, and its URLs and embed type through internal setters. Its public
 * members are read-only getters.
 */
using System;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf8 {
    [Description("The HTML parameter with conversion.")]
    [Category("Settings")]
    [StructLayout(LayoutKind.Auto)]
    internal struct HtmlParameter {
        private string _value;
        private HtmlParameterConversionType _conversion;

        [Description("HtmlParameter constructor.")]
        [Category("Settings")]
        public HtmlParameter(HtmlParameter v) {
            this._value = v._value;
            this._conversion = v._conversion;
        }

        internal HtmlParameter(HtmlParameterStruct v) {
            this._value = v.Value;
            // The int is cast straight to the enum with no range check, so a value outside the
            // defined members is kept unchanged.
            this._conversion = (HtmlParameterConversionType)v.Conversion;
        }


        [Description("The parameter value.")]
        [Category("Settings")]
        public string Value {
            get { return this._value; }
            set { this._value = value; }
        }

        [Description("The conversion for the value.")]
        [Category("Settings")]
        public HtmlParameterConversionType Conversion {
            get { return this._conversion; }
            set { this._conversion = value; }
        }

        internal HtmlParameterStruct ToStruct(int state, int index, string name) {
            // State, index and name come from the caller and are not stored here, so going through
            // the internal constructor and back keeps only Value and Conversion.
            return new HtmlParameterStruct() { State = state, Index = index, Name = name, Value = this._value, Conversion = (int)this._conversion };
        }
    };

    [Description("The information for an object embedded in HTML.")]
    [Category("Settings")]
    internal sealed class HtmlEmbedInfo
    {
        private string _url;
        private string _baseUrl;
        private HtmlEmbedType _embedType;
        private bool _paramCaseSensitive;
        private HtmlParameterDictionary _paramDict;

        /// <summary>
        /// Until SetUrls and SetEmbedType are called, Url and BaseUrl read as null and EmbedType
        /// holds the enum's default value.
        /// </summary>
        internal HtmlEmbedInfo(bool paramCaseSensitive, HtmlParameterDictionary paramDict) {
            this._paramCaseSensitive = paramCaseSensitive;
            this._paramDict = paramDict;
        }

        /// <summary>
        /// Both URLs are replaced together, so a call that passes only one URL must pass null for
        /// the other, which clears it.
        /// </summary>
        internal void SetUrls(string url, string baseUrl) {
            this._url = url;
            this._baseUrl = baseUrl;
        }

        internal void SetEmbedType(HtmlEmbedType embedType) {
            this._embedType = embedType;
        }

        [Description("The URL of the embedded object.")]
        [Category("Settings")]
        public string Url { get { return this._url; } }

        [Description("The base URL for resolving relative URLs.")]
        [Category("Settings")]
        public string BaseUrl { get { return this._baseUrl; } }

        [Description("The content type of the embedded object.")]
        [Category("Settings")]
        public HtmlEmbedType EmbedType { get { return this._embedType; } }

        [Description("Indicates whether parameter names are case-sensitive.")]
        [Category("Settings")]
        public bool ParameterNamesAreCaseSensitive { get { return this._paramCaseSensitive; } }

        [Description("The parameters for the embedded object.")]
        [Category("Settings")]
        public HtmlParameterDictionary Parameters { get { return this._paramDict; } }
    }
}
