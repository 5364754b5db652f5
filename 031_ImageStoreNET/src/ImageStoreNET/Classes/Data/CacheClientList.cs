/*
 * Keeps an ordered, index-accessible list of CacheClient web-service proxies on top of
 * CollectionBase. Add and the indexer go through CollectionBase's List, and the insert, set,
 * remove and validate hooks below are overridden so that any value that is not a CacheClient,
 * including null, raises an ArgumentException.
 */
using System;
using System.Collections;

namespace ImageStoreNET.Classes.Data
{
	public class CacheClientList : CollectionBase
	{
		public ImageStoreNET.WS.CacheClient this[int i]
		{
			get 
			{ 
				// The cast cannot fail for stored items, because every write path rejects values
				// that are not CacheClient.
				return (ImageStoreNET.WS.CacheClient) List[i]; 
			}
			set 
			{ 
				List[i] = value; 
			}
		}

		public int  Add(ImageStoreNET.WS.CacheClient cacheClient)
		{
			return List.Add(cacheClient);
		}

		#region member overrides

		protected override void OnInsert(int index, object value)
		{
			// Validate arguments
			if( !(value is ImageStoreNET.WS.CacheClient) )
			{
				throw new ArgumentException("value must be of type CacheClient.", "value");
			}
		}

		protected override void OnRemove(int index, object value)
		{
			// Validate arguments
			if( !(value is ImageStoreNET.WS.CacheClient) )
			{
				throw new ArgumentException("value must be of type CacheClient.", "value");
			}
		}

		protected override void OnSet(int index, object oldValue, object newValue)
		{
			// Validate arguments
			if( !(newValue is ImageStoreNET.WS.CacheClient) )
			{
				throw new ArgumentException("newValue must be of type CacheClient.", "newValue");
			}
		}

		protected override void OnValidate(Object value)
		{
			// Validate arguments
			if (!(value is ImageStoreNET.WS.CacheClient))
				throw new ArgumentException("value must be of type CacheClient.");
		}
		#endregion
	}
}
