using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Model.ImporterStandardItems
{
	/// <summary>
	/// Collection of <see cref="ImportMapping"/> instances.
	/// </summary>
	public class ImportMappings : IEnumerable<ImportMapping>, ICloneable
	{
		/// <summary>
		/// Null entries and duplicate mappings are kept as added; nothing here filters them.
		/// </summary>
		private readonly List<ImportMapping> _list = new List<ImportMapping>();

		/// <summary>
		/// Constructor.
		/// </summary>
		public ImportMappings() { }

		/// <summary>
		/// Construct and initialize with the provided mappings, if any.
		/// </summary>
		/// <param name="mappings">New mappings.</param>
		public ImportMappings(IEnumerable<ImportMapping> mappings)
		{
			// A null source gives an empty collection instead of throwing.
			if (mappings != null)
			{
				_list.AddRange(mappings);
			}
		}

		/// <summary>
		/// Add a new mapping to this collection.
		/// </summary>
		public void Add(ImportMapping mapping)
		{
			_list.Add(mapping);
		}

		/// <summary>
		/// Number of mappings in this collection.
		/// </summary>
		public int Count
        {
            get { return _list.Count; }
        }

		/// <summary>
		/// Returns an enumerator that iterates through the collection.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
		/// </returns>
		public IEnumerator<ImportMapping> GetEnumerator()
        {
            // Enumerates the live list; adding a mapping during enumeration makes the enumerator
            // throw on the next step.
            return _list.GetEnumerator();
        }

		/// <summary>
		/// Returns an enumerator that iterates through a collection.
		/// </summary>
		/// <returns>
		/// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
		/// </returns>
		IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>
		/// A new object that is a copy of this instance.
		/// </returns>
		public object Clone()
		{
			// A deep copy: each mapping is cloned, so edits to FeatureNameOrId, Language and the
			// other settable properties on the copy do not reach this instance. A null entry makes
			// this throw.
			return new ImportMappings(_list.Select(im => im.CloneAsImportMapping()));
		}

		/// <summary>
		/// Will make a copy of this import mappings instance.
		/// </summary>
		public ImportMappings CloneAsImportMappings()
		{
			// Clone always returns ImportMappings, so the cast never yields null.
			return Clone() as ImportMappings;
		}
	}
}
