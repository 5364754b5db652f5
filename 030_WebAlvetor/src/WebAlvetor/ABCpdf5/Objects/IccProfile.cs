/*
 * Represents an embedded ICC color profile as a stream object, so it inherits stream access rather
 * than plain indirect-object access.
 */
using System.ComponentModel;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf5.Objects
{
  /// <summary>
  /// An ICC Color Profile.
  /// </summary>
  [Description("An ICC Color Profile.")]
  [Category("Component")]
  internal class IccProfile : StreamObject
  {
    /// <summary>
    /// Only the object layer creates these, passing the native handle and owning soup.
    /// </summary>
    internal IccProfile(NIndirectObject inIndirectObject, ObjectSoup objects)
      : base(inIndirectObject, objects) { }
    internal static IccProfile[] MakeArray(int[] inIDs, ObjectSoup inObjects)
    {
      // The generic helper's result is returned as is, with no cast.
      return IndirectObject.MakeArray<IccProfile>(inIDs, inObjects);
    }
  }
}
