using System;
using System.Collections;
using ImageStoreNET.CMS;
using ImageStoreNET.Classes.Data;

namespace ImageStoreNET.Developer.Core
{
	/// <summary>
	/// IVConversionFormatCollection provides a strongly typed collection of ConversionFormat objects.
	/// </summary>
    public class IVConversionFormatCollection : System.Collections.CollectionBase
    {
		/// <summary>
		/// Initializes an IVConversionFormatCollection instance.
		/// </summary>
		internal IVConversionFormatCollection() { }

		/// <summary>
		/// Initializes an IVConversionFormatCollection instance.
		/// </summary>
		/// <param name="conversionFormatList">Underlying conversionformatlist.</param>
		/// <param name="fileId">Id of QuasaRo image</param>
		internal IVConversionFormatCollection(ConversionFormatList conversionFormatList, int fileId)
		{
			
			// Each wrapped format carries the fileId of the image it applies to.
			foreach (ConversionFormat conversionFormat in conversionFormatList)
			{
				this.Add(new IVConversionFormat(conversionFormat, fileId));
			}
		}
		
		/// <summary>
		/// IVConversionFormat indexer.
		/// Provides strong typed members and provides access to the ConversionFormat using zero based index notation. 
		/// </summary>
		public IVConversionFormat this[int i]
        {
            get
            {
                return (IVConversionFormat)List[i];
                
            }
        }
		
		/// <summary>
		/// IVConversionFormat indexer.
		/// Provides strong typed members and provides access to the conversionFormat using the conversionFormat name. 
		/// </summary>
		public IVConversionFormat this[string name]
		{
			get
			{
				foreach(IVConversionFormat conversionFormat in List)
				{
					// Names are matched ignoring case. The first match is returned, or null when
					// none matches; a null name argument throws.
					if(conversionFormat.Name.ToLower().Equals(name.ToLower()))
					{
						return conversionFormat;
					}
				}
				return null;					
			}
		}

		/// <summary>
		/// Add conversionFormat to ConversionFormat collection.
		/// </summary>
		/// <param name="conversionFormat">Conversionform to add</param>
		/// <returns>The position into which the new element was inserted.</returns>
		internal int Add(IVConversionFormat conversionFormat)
        {
            return List.Add(conversionFormat);
        }

		/// <summary>
		/// Remove a conversionformat from the conversionformat collection.
		/// </summary>
		/// <param name="conversionFormat">Conversionformat to remove.</param>
		internal void Remove(IVConversionFormat conversionFormat)
		{
			List.Remove(conversionFormat);
		}

		/// <summary>
		/// Gets the index of a conversionformat.
		/// </summary>
		/// <param name="conversionFormat">Conversionformat</param>
		/// <returns>The zero-based index of conversionFormat within the collection if found. Otherwise, -1.</returns>
		internal int GetIndex(IVConversionFormat conversionFormat)
		{
			for(int i = 0; i < Count; i++)
			{
				// This compares references, not equal values.
				if(this[i] == conversionFormat)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Insert a conversionFormat at location.
		/// </summary>
		/// <param name="index">The zero-based index at which conversionFormat should be inserted.</param>
		/// <param name="conversionFormat">conversionFormat to insert.</param>
		internal void Insert(int index, IVConversionFormat conversionFormat) 
		{
			List.Insert(index, conversionFormat);
		}

		/// <summary>
		/// This member overrides CollectionBase.OnInsert.
		/// </summary>
		/// <param name="index">The zero-based index at which to insert value</param>
		/// <param name="value">The new value of the element at index.</param>
		protected override void OnInsert(int index, object value)
		{			
			// These hooks keep the list restricted to IVConversionFormat even when it is reached
			// through the untyped IList interface.
			if(!(value is IVConversionFormat))
				throw new ArgumentException("value must be of type IVConversionFormat.", "value");
		}
		
		/// <summary>
		/// This member overrides System.Collections.CollectionBase.OnRemove.
		/// </summary>
		/// <param name="index">The zero-based index at which to remove.</param>
		/// <param name="value">Value at remove.</param>
		protected override void OnRemove(int index, object value)
		{            
			if(!(value is IVConversionFormat))
				throw new ArgumentException("value must be of type IVConversionFormat.", "value");
		}
		
		/// <summary>
		/// This member overrides CollectionBase.OnSet.
		/// </summary>
		/// <param name="index">The zero-based index of oldValue.</param>
		/// <param name="oldValue">The original conversionFormat.</param>
		/// <param name="newValue">The new conversionFormat.</param>
		protected override void OnSet(int index, object oldValue, object newValue)
		{            
			if(!(newValue is IVConversionFormat))
				throw new ArgumentException("newValue must be of type IVConversionFormat.", "newValue");
		}
		
		/// <summary>
		/// This member overrides CollectionBase.OnValidate.
		/// </summary>
		/// <param name="value">Conversionformat to validate</param>
		protected override void OnValidate(Object value)
		{
			if(!(value is IVConversionFormat))
				throw new ArgumentException("value must be of type IVConversionFormat.");
		}
    }
}
