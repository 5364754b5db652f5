/// <summary>
/// Converts configuration strings to the enum T0 with a case-insensitive Enum.Parse; non-string
/// input fails the cast and unknown names throw.
/// </summary>
internal sealed class EnumConverter<T0> : System.Configuration.ConfigurationConverterBase where T0 : System.Enum
{
    public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object obj)
        => System.Enum.Parse(typeof(T0), (string)obj, true);
}
