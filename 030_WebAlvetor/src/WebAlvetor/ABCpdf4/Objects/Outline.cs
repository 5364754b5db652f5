using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf8.Objects;

namespace WebAlvetor.ABCpdf4.Objects {

	/// <summary>
	/// The <c>%Outline</c> object.
	/// </summary>
	/// <remarks>
	/// <note type="caution">
	/// Do not create a %Outline object directly. Use the Objects.Add{IDisposable,Load,LoadExisting,LoadImage,LoadURL,LoadXML} methods.
	/// </note>
	/// </remarks>
	[Category("Component")]
	[Description("The top level outline item.")]
	internal class Outline : IndirectObject {

		#region constructors
		// unmanaged
		internal Outline(NIndirectObject inIndirectObject, ObjectSoup objects): base(inIndirectObject, objects) {
		}

		#endregion

		/// <summary>
		/// Wraps each ID as an Outline from the given soup. Outline adds nothing beyond the typing
		/// of IndirectObject.
		/// </summary>
		internal static Outline[] MakeArray(int[] inIDs, ObjectSoup inObjects) { return MakeArray<Outline>(inIDs, inObjects); }

	}
}
