/*
 * Pairs a PdfName with a class-typed value, where a null name marks the empty resource that Empty
 * returns.
 */
using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine
{
	/// <summary>Resource data</summary>
	[StructLayout (LayoutKind.Auto)]
	internal struct Resource<T> where T : class
	{
		public Resource (PdfName name, T value) { Name = name; Value = value; }
		public static Resource<T> Empty { get { return new Resource<T>(); } }
		/// <summary>
		/// Only Name is checked, so a named resource with a null Value still counts as non-empty.
		/// </summary>
		public bool IsEmpty { get { return Name == null; } }
		
		public PdfName Name;
		public T Value;
	}
}
