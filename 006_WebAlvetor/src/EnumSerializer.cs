/*
 * Writes enum type names, values and whole definitions as text for an enum type T. Every method
 * goes through GetEnumTypeName, which throws CacheException when T is not an enum.
 */
using System;
using System.Text;

internal static class EnumSerializer<T>
{
  public static string GetEnumTypeName()
  {
    Type type = typeof (T);
    if (!type.IsEnum)
      throw new CacheException(ManifestStrings.ResolveString(-42186981));
    return type.Name;
  }

  public static string FormatEnumValue(T value) => EnumSerializer<T>.GetEnumTypeName() + ManifestStrings.ResolveString(-42046708) + Enum.GetName(typeof (T), value);

  public static void AppendEnumDefinition(StringBuilder builder, in Indenter indenter)
  {
    builder.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42186896)).Append(EnumSerializer<T>.GetEnumTypeName()).Append(ManifestStrings.ResolveString(-42186929)).Append(indenter.BulletLine(1, '{'));
    // Each member is written with its name and its Convert.ToInt32 value, in the order
    // Enum.GetValues returns them.
    foreach (T item in Enum.GetValues(typeof (T)))
      builder.Append(indenter.GetIndent()).Append(item).Append(ManifestStrings.ResolveString(-42186918)).Append(Convert.ToInt32(item)).Append(ManifestStrings.ResolveString(-42186928));
    builder.Append(indenter.ItemText(2, '}'));
  }
}
