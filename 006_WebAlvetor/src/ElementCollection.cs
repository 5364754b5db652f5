/*
 * Holds ExtensionElement configuration entries keyed by their Extension value. Each indexer and
 * each add, remove and clear method wraps the base ConfigurationElementCollection call in a lock
 * on a private object. Clone builds a new collection from a clone of each element.
 */
using System;
using System.Collections;
using System.Configuration;

// Represents a collection of ExtensionElement objects.
internal sealed partial class ElementCollection  : ConfigurationElementCollection, ICloneable 

{
	object syncRoot = new Object();
	public ElementCollection()
	{
	}

	/// <summary>
	/// The parameterless factory gives an element with an empty name; the overload below passes the
	/// element name through.
	/// </summary>
	protected override ConfigurationElement CreateNewElement() {
		return new ExtensionElement(String.Empty);
	}

	protected override ConfigurationElement CreateNewElement(String elementName) {
		return new ExtensionElement(elementName);
	}

	/// <summary>
	/// Elements are keyed by Extension, so two elements with the same Extension share one key.
	/// </summary>
	protected override Object GetElementKey(ConfigurationElement element) {
		lock( syncRoot ) {
			return ((ExtensionElement)element).Extension;
		}
	}

	public new ExtensionElement this[int index] {get { 
		lock( syncRoot ) {
			return (ExtensionElement)BaseGet(index);
		}
	} set { 
		// Setting a filled slot replaces its element rather than shifting it: the old element at
		// index is removed first, then value is inserted at that position.
		lock( syncRoot ) {
			if (BaseGet(index) != null) BaseRemoveAt(index);
			BaseAdd(index, value);
		}
	}}

	public new ExtensionElement this[string key] {get {
		lock( syncRoot ) {
			return (ExtensionElement)BaseGet(key);
		}
	}}
	public int IndexOfElement(ExtensionElement element) {
		lock( syncRoot ) {
			return BaseIndexOf(element);
		}
	}


	public void AddElement(ExtensionElement element) {
		lock( syncRoot ) {
			BaseAdd(element);
		}
	}

	public void RemoveElement(ExtensionElement element) {
		lock( syncRoot ) {
			// Does nothing if the element is absent; otherwise it removes the element by its
			// Extension key.
			if (BaseIndexOf(element) >= 0) BaseRemove(element.Extension);
		}
	}

	public void RemoveElementAt(int index) 
	{
		lock( syncRoot ) {
			BaseRemoveAt(index);
		}
	}

	public void RemoveElement(string key) 
	{
		lock( syncRoot ) {
			BaseRemove(key);
		}
	}

	public void ClearElements() 
	{
		lock( syncRoot ) {
			BaseClear();
		}
	}
	/// <summary>
	/// Each element's Clone is added, not the element itself. The enumerator is disposed in finally
	/// when it implements IDisposable, as foreach would do.
	/// </summary>
	public Object Clone() {
		ElementCollection clone = new ElementCollection();
		IEnumerator enumerator = GetEnumerator();
        try 
		{
			while( enumerator.MoveNext() ) {
				ExtensionElement element = (ExtensionElement)enumerator.Current;
				clone.AddElement(element.Clone() as ExtensionElement);
			}
		} finally {
			IDisposable disposable = enumerator as IDisposable;
			if (disposable != null) disposable.Dispose();
		}
		return clone;
	}
}
