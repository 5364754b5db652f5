/*
 * Wraps a COM object for late-bound access through reflection. The object comes either from a name
 * that NativeMemory.ynj resolves to a Type and Activator instantiates, or from Wrap around an
 * existing COM object. Property reads go through GetValue, method calls through Invoke, and
 * results that are COM objects are wrapped again so callers can walk object trees. Dispose hands
 * the instance to NativeMemory.ymf and nulls it, and later member calls then fail on the null
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Principal;
using Microsoft.Win32;
using WebAlvetor.ImageGlue.Internal;

sealed class ComObjectWrapper : IDisposable {
		object instance;

		public ComObjectWrapper (string name) {
			Type comType = NativeMemory.ynj (name);
			// Three checks each throw IGException with the name embedded: the name resolved to no
			// Type, Activator returned null, or the result is not a COM object.
			if (comType == null) throw IGException.Create (StringTable.adwg (1990204318) + name + StringTable.adwg (1990523426));
			object comObject = Activator.CreateInstance (comType);
			if (comObject == null) throw IGException.Create (StringTable.adwg (1990204348) + name + StringTable.adwg (1990523426));
			if (!Marshal.IsComObject (comObject)) throw IGException.Create (StringTable.adwg (1990204383) + name + StringTable.adwg (1990204405));
			instance = comObject;
		}

		/// <summary>
		/// Used only by Wrap, which has already checked that the object is non-null and is a COM
		/// object.
		/// </summary>
		ComObjectWrapper (object o) {
			instance = o;
		}

		public object GetComObject () {
			return instance;
		}

		public int GetCount () {
			return (int) GetValue (StringTable.adwg (1990475800));
		}

		/// <summary>
		/// Safe to call again: after the first call instance is null and nothing happens.
		/// </summary>
		public void Dispose () {
			if (instance != null) {
				NativeMemory.ymf (instance);
				instance = null;
			}
		}

		/// <summary>
		/// Non-COM values such as strings or numbers read from a property give null here, so
		/// GetChild and InvokeWrapped return null for them.
		/// </summary>
		public static ComObjectWrapper Wrap (object obj) {
			if (obj == null || !Marshal.IsComObject (obj)) {
				return null;
			}
			return new ComObjectWrapper (obj);
		}

		public void SetProperty (string name, bool value) {
			// Passes the BoolBox field sgv for true and sgw for false to the object overload.
			SetProperty (name, value ? BoolBox.sgv : BoolBox.sgw);
		}

		public void SetProperty (string name, object value) {
			instance.GetType ().InvokeMember (name, BindingFlags.SetProperty, null, instance, new object[] { value }, null);
		}

		public ComObjectWrapper GetChild (string name) {
			return Wrap (GetValue (name));
		}

		public ComObjectWrapper GetChild (string name, int index) {
			return Wrap (GetValue (name, index));
		}

		public ComObjectWrapper GetChild (string name, object[] args) {
			return Wrap (GetValue (name, args));
		}

		public object GetValue (string name) {
			return GetValue (name, (object[]) null);
		}

		public object GetValue (string name, int index) {
			return GetValue (name, new object[] { index });
		}

		/// <summary>
		/// Reads through a reflected PropertyInfo when the runtime type declares the property.
		/// Otherwise it falls back to a late-bound InvokeMember get. Null args means a non-indexed
		/// read.
		/// </summary>
		public object GetValue (string name, object[] args) {
			Type type = instance.GetType ();
			PropertyInfo info = type.GetProperty (name);
			if (info != null) {
				return info.GetValue (instance, args);
			}
			return type.InvokeMember (name, BindingFlags.GetProperty, null, instance, args, null);
		}

		public ComObjectWrapper GetItem (int index) {
			return GetChild (StringTable.adwg (1990203913), index);
		}

		/// <summary>
		/// Uses the same member name as GetItem, but invokes it as a method instead of reading it
		/// as an indexed property.
		/// </summary>
		public ComObjectWrapper CallItem (int index) {
			return InvokeWrapped (StringTable.adwg (1990203913), new object[] { index });
		}

		/// <summary>
		/// One-based: yields items 1 through GetCount inclusive, with the count read once when
		/// enumeration starts. With a count of 0, nothing is yielded.
		/// </summary>
		public IEnumerable<ComObjectWrapper> EnumerateItems () {
			for (int i = 1, count = GetCount (); i <= count; i++) {
				yield return CallItem (i);
			}
		}

		public ComObjectWrapper InvokeWrapped (string name, object[] args) {
			return Wrap (Invoke (name, args));
		}

		public object Invoke (string name) {
			return Invoke (name, (object[]) null);
		}

		/// <summary>
		/// Only TargetInvocationException is rethrown as IGException, using the inner message or
		/// the outer one if there is no inner. Other reflection errors propagate unchanged.
		/// </summary>
		public object Invoke (string name, object[] args) {
			try {
				return instance.GetType ().InvokeMember (name, BindingFlags.InvokeMethod, null, instance, args, null);
			} catch (TargetInvocationException e) {
				throw IGException.Create (StringTable.adwg (1990203932) + name + StringTable.adwg (1990203964) + (e.InnerException ?? e).Message, e);
			}
		}
	
}
