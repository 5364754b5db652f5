/*
 * Keeps ConfigItem elements in a ConfigurationElementCollection keyed by each item's anlq, and
 * takes a lock on one private object around each access it makes. The configuration system creates
 * items through CreateNewElement and reads their keys through GetElementKey. Callers use the
 * indexers and the add, remove and clear methods. Clone builds a new collection from a clone of
 * each item, added in enumeration order.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Configuration;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Security.AccessControl;
using WebAlvetor.Utilities;
using WebAlvetor.ImageGlue.Utilities;
using WebAlvetor.ImageGlue.Filters;
using WebAlvetor.ImageGlue.Documents;
using WebAlvetor.ImageGlue.Formats;
using WebAlvetor.ImageGlue.Encrypt;
using WebAlvetor.ImageGlue.Internal.Trim;
using WebAlvetor.ImageGlue.Internal;
using WebAlvetor.ImageGlue.OCR;
using WebAlvetor.ImageGlue.Errors;
using WebAlvetor.ImageGlue.Constants;
using WebAlvetor.ImageGlue.Resources;
using WebAlvetor.ImageGlue.Extensions;
using WebAlvetor.ImageGlue.ExceptionHandling;
using WebAlvetor.ImageGlue.ParameterCheck;
#pragma warning disable 419
#pragma warning disable 1574
#pragma warning disable 1584
#pragma warning disable 1591
#pragma warning disable 659
#pragma warning disable 1658
#pragma warning disable 162
#pragma warning disable 429

namespace WebAlvetor.ImageGlue
{
	using System;
	using System.Collections;
	using System.Configuration;

	internal sealed class ElementCollection : ConfigurationElementCollection, ICloneable
	{
		/// <summary>
		/// Lock object shared by the members below; it belongs to this instance, so two collections
		/// do not block each other through it.
		/// </summary>
		private object syncRoot = new object();
	
		public ElementCollection()
		{
		}
	
		/// <summary>
		/// Creates an item with an empty name; the overload that takes n passes it on unchanged.
		/// </summary>
		protected override ConfigurationElement CreateNewElement()
		{
			return new ConfigItem(string.Empty);
		}
	
		protected override ConfigurationElement CreateNewElement(
			string n)
		{
			return new ConfigItem(n);
		}
	
		protected override object GetElementKey(
			ConfigurationElement element)
		{
			object obj = this.syncRoot;
			object result;
			lock (obj)
			{
				result = ((ConfigItem)element).anlq;
			}
			return result;
		}
	
		public ConfigItem this[
			int p]
		{
			// Replaces the element at position p: any element already there is removed, and the
			// new one is inserted at the same position. Both steps run under one lock, so no other
			// call on this collection sees the gap between them.
			set
			{
				object obj = this.syncRoot;
				lock (obj)
				{
					if (this.BaseGet(p) != null)
					{
						this.BaseRemoveAt(p);
					}
					this.BaseAdd(p, value);
				}
			}
			get
			{
				object obj = this.syncRoot;
				ConfigItem result;
				lock (obj)
				{
					result = (ConfigItem)this.BaseGet(p);
				}
				return result;
			}
		}
	
		public ConfigItem this[
			string n]
		{
			get
			{
				object obj = this.syncRoot;
				ConfigItem result;
				lock (obj)
				{
					result = (ConfigItem)this.BaseGet(n);
				}
				return result;
			}
		}
	
		public int IndexOfItem(
			ConfigItem item)
		{
			object obj = this.syncRoot;
			int result;
			lock (obj)
			{
				result = this.BaseIndexOf(item);
			}
			return result;
		}
	
		public void AddItem(
			ConfigItem item)
		{
			object obj = this.syncRoot;
			lock (obj)
			{
				this.BaseAdd(item);
			}
		}
	
		public void RemoveItem(
			ConfigItem item)
		{
			object obj = this.syncRoot;
			lock (obj)
			{
				// Removal goes by key, so this index check stops an item that is not in the
				// collection from removing a different element with the same anlq.
				if (this.BaseIndexOf(item) >= 0)
				{
					this.BaseRemove(item.anlq);
				}
			}
		}
	
		public void RemoveAtIndex(
			int index)
		{
			object obj = this.syncRoot;
			lock (obj)
			{
				this.BaseRemoveAt(index);
			}
		}
	
		public void RemoveItemByKey(
			string key)
		{
			object obj = this.syncRoot;
			lock (obj)
			{
				this.BaseRemove(key);
			}
		}
	
		public void ClearItems()
		{
			object obj = this.syncRoot;
			lock (obj)
			{
				this.BaseClear();
			}
		}
	
		public object Clone()
		{
			// Each element goes through its own Clone before AddItem adds it to the new
			// collection; the enumerator is disposed in finally, as foreach would do.
			ElementCollection clone = new ElementCollection();
			IEnumerator enumerator = this.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					ConfigItem item = (ConfigItem)enumerator.Current;
					clone.AddItem(item.Clone() as ConfigItem);
				}
			}
			finally
			{
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			return clone;
		}
	}
}
