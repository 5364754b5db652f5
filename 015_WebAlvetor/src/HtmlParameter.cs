/*
 * Value type pairing a parameter string with a Conversion setting. It converts to and from
 * NativeHtmlParameter, where the conversion is carried as an int.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
[Category("Settings")]
internal struct HtmlParameter
{
    private string _Value;
    private Conversion _Conversion;

    /*
    <summary>
    HtmlParameter constructor.
    </summary>
    */
    [Category("Settings"), Description("HtmlParameter constructor.")]
    public HtmlParameter(HtmlParameter p)
    {
        _Value = p._Value;
        _Conversion = p._Conversion;
    }

    /// <summary>
    /// Casting an int to an enum accepts values outside the declared members, so whatever the
    /// native record holds comes through unchanged.
    /// </summary>
    internal HtmlParameter(NativeHtmlParameter p)
    {
        _Value = p._Value;
        _Conversion = (Conversion)p._Conversion;
    }

    /*
    <summary>
    The parameter value.
    </summary>
    */
    [Category("Settings"), Description("The parameter value.")]
    public string ParameterValue
    {
        get
        {
            return _Value;
        }

        set
        {
            _Value = value;
        }
    }

    /*
    <summary>
    The conversion for the value.
    </summary>
    */
    [Category("Settings"), Description("The conversion for the value.")]
    public Conversion Conversion
    {
        get
        {
            return _Conversion;
        }

        set
        {
            _Conversion = value;
        }
    }

    /// <summary>
    /// Copies the value and conversion into a new native record along with the caller's count, page
    /// number and path; this struct itself is left unchanged.
    /// </summary>
    internal NativeHtmlParameter CreateParameter(int n, int page, string path)
    {
        return new NativeHtmlParameter { _Count = n, _Page = page, _Path = path, _Value = _Value, _Conversion = (int)_Conversion };
    }
}
