/*
 * Carries HTML conversion settings between managed code and the interop layer. HtmlParameter is a
 * mutable value type that pairs a string value with a conversion kind. It is built from an
 * HtmlParameterStruct, and ToStruct turns it back into one, adding the state, index and name the
 * caller supplies. HtmlEmbedInfo describes an object embedded in HTML: its constructor fixes the
 * case-sensitivity flag and the parameter dictionary, SetUrls and SetEmbedType fill in the rest
 * afterwards, and its public properties only read.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf7
{
    /// <summary>
    /// The HTML parameter with conversion. 
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    [Category("Settings")]
    [Description("The HTML parameter with conversion.")]
    internal struct HtmlParameter
    {
        //public methods...
        /// <summary>
        /// HtmlParameter constructor.
        /// </summary>
        [Category("Settings")]
        [Description("HtmlParameter constructor.")]
        public HtmlParameter(HtmlParameter v)
        {
            // Copies both fields, so later property sets on either value leave the other
            // unchanged; a default HtmlParameter has a null Value and the zero Conversion.
            _value = v._value;
            _conversion = v._conversion;
        }
        internal HtmlParameter(HtmlParameterStruct v)
        {
            _value = v.Value;
            // The integer from the interop struct is cast without a range check, so a number with
            // no named HtmlParameterConversionType member is kept as is; ToStruct casts it back
            // unchanged.
            _conversion = (HtmlParameterConversionType)(v.Conversion);
        }

        private string _value;
        private HtmlParameterConversionType _conversion;

        //properties...
        /// <summary>
        /// The parameter value.
        /// </summary>
        [Category("Settings")]
        [Description("The parameter value.")]
        public String Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }
        /// <summary>
        /// The conversion for the value.
        /// </summary>
        [Category("Settings")]
        [Description("The conversion for the value.")]
        public HtmlParameterConversionType Conversion
        {
            get
            {
                return _conversion;
            }
            set
            {
                _conversion = value;
            }
        }

        //internal methods...
        internal HtmlParameterStruct ToStruct(Int32 state, Int32 index, String name)
        {
            // Only Value and Conversion come from this instance; State, Index and Name are passed
            // through from the caller, so one parameter can be written out under different names
            // or positions.
            HtmlParameterStruct hps = new HtmlParameterStruct();
            hps.State = state;
            hps.Index = index;
            hps.Name = name;
            hps.Value = _value;
            hps.Conversion = (Int32)_conversion;

            return hps;
        }
    }
    /// <summary>
    /// The information for an object embedded in HTML.
    /// </summary>
    [Category("Settings")]
    [Description("The information for an object embedded in HTML.")]
    internal sealed class HtmlEmbedInfo
    {
        private String _url;
        private String _baseUrl;
        private HtmlEmbedType _embedType;
        private Boolean _paramCaseSensitive;
        private HtmlParameterDictionary _paramDict;

        /// <summary>
        /// Url, BaseUrl and EmbedType stay null or default until SetUrls and SetEmbedType are
        /// called after construction.
        /// </summary>
        internal HtmlEmbedInfo(Boolean paramCaseSensitive, HtmlParameterDictionary paramDict)
        {
            _paramCaseSensitive = paramCaseSensitive;
            _paramDict = paramDict;
        }
        /// <summary>
        /// Both URLs are replaced together; neither can be set on its own.
        /// </summary>
        internal void SetUrls(string url, string baseUrl)
        {
            _url = url;
            _baseUrl = baseUrl;
        }
        internal void SetEmbedType(HtmlEmbedType embedType)
        {
            _embedType = embedType;
        }

        //properties...
        /// <summary>
        ///  The URL of the embedded object.
        /// </summary>
        [Category("Settings")]
        [Description("The URL of the embedded object.")]
        public String Url
        {
            get
            {
                return _url;
            }
        }
        /// <summary>
        /// The base URL for resolving relative URLs.
        /// </summary>
        [Category("Settings")]
        [Description("The base URL for resolving relative URLs.")]
        public String BaseUrl
        {
            get
            {
                return _baseUrl;
            }
        }
        /// <summary>
        /// The content type of the embedded object.
        /// </summary>
        [Category("Settings")]
        [Description("The content type of the embedded object.")]
        public HtmlEmbedType EmbedType
        {
            get
            {
                return _embedType;
            }
        }
        /// <summary>
        /// Indicates whether parameter names are case-sensitive.
        /// </summary>
        [Category("Settings")]
        [Description("Indicates whether parameter names are case-sensitive.")]
        public bool ParameterNamesAreCaseSensitive
        {
            get
            {
                return _paramCaseSensitive;
            }
        }
        /// <summary>
        /// The parameters for the embedded object.
        /// </summary>
        [Category("Settings")]
        [Description("The parameters for the embedded object.")]
        public HtmlParameterDictionary Parameters
        {
            // Returns the dictionary passed to the constructor; the property has no setter.
            get
            {
                return _paramDict;
            }
        }
    }
}
