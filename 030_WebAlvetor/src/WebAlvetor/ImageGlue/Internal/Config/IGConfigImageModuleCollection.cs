using System;
using System.Configuration;
using WebAlvetor.ABCpdf8;

namespace WebAlvetor.ImageGlue.Internal.Config
{
	#region IGConfigImageModuleCollection
	/// <summary>
	/// A collection of IGConfigImageModule objects.
	/// </summary>
	internal sealed class IGConfigImageModuleCollection : ConfigurationElementCollection, ICloneable
	{
		/// <summary>
		/// Creates an instance of IGConfigImageModuleCollection.
		/// </summary>
		public IGConfigImageModuleCollection() { ; }

		/// <summary>
		/// Creates a new IGConfigImageModule
		/// </summary>
		/// <returns>An IGConfigImageModule</returns>
		protected override ConfigurationElement CreateNewElement()
		{
			// Elements read from configuration start with the default read type. Name is used as
			// the key by GetElementKey.
			return new IGConfigImageModule(ReadModuleType.Default);
		}

		/// <summary>
		/// Return the key to use for an element
		/// </summary>
		protected override object GetElementKey(ConfigurationElement element)
		{
			lock (mLock)
			{
				return ((IGConfigImageModule)element).Name;
			}
		}

		/// <summary>
		/// Gets the IGConfigImageModule at the specified index
		/// </summary>
		public IGConfigImageModule this[int index]
		{
			get
			{
				lock (mLock)
				{
					return (IGConfigImageModule)BaseGet(index);
				}
			}
			set
			{
				lock (mLock)
				{
					// Replacing at an index removes the old element first, because adding at an
					// occupied index would otherwise shift it instead of replacing it.
					if (BaseGet(index) != null)
					{
						BaseRemoveAt(index);
					}

					BaseAdd(index, value);
				}
			}
		}

		/// <summary>
		/// Gets the IGConfigImageModule using the specfied key
		/// (IGConfigImageModule.Name)
		/// </summary>
		public IGConfigImageModule this[string Name]
		{
			get
			{
				lock (mLock)
				{
					return (IGConfigImageModule)BaseGet(Name);
				}
			}
		}

		#region Methods
		/// <summary>
		/// Returns the index in the collection of the IGConfigImageModule
		/// provided.
		/// </summary>
		/// <param name="module">An IGConfigImageModule object.</param>
		/// <returns>An integer value indicating the ordinal position of 
		/// module in the collection.</returns>
		public int IndexOf(IGConfigImageModule module)
		{
			lock (mLock)
			{
				return BaseIndexOf(module);
			}
		}

		/// <summary>
		/// Adds an IGConfigImageModule to the collection.
		/// </summary>
		public void Add(IGConfigImageModule module)
		{
			lock (mLock)
			{
				BaseAdd(module);
			}
		}

		/// <summary>
		/// Removes an IGConfigImageModule from the collection.
		/// </summary>
		/// <param name="module">The IGConfigImageModule to remove.</param>
		public void Remove(IGConfigImageModule module)
		{
			lock (mLock)
			{
				// The removal goes by the module's Name, not by reference. The index check stops a
				// module that is not in this collection from removing another one that shares its
				// name.
				if (BaseIndexOf(module) >= 0)
				{
					BaseRemove(module.Name);
				}
			}
		}

		/// <summary>
		/// Removes an IGConfigImageModule from the collection at the
		/// specified index.
		/// </summary>
		/// <param name="index">The 0-index based position of the item to remove
		/// from the collection.</param>
		public void RemoveAt(int index)
		{
			lock (mLock)
			{
				BaseRemoveAt(index);
			}
		}

		/// <summary>
		/// Removes an IGConfigImageModule from the collection based on a String.
		/// </summary>
		/// <param name="name">The name of the item to remove from
		/// the collection.</param>
		public void Remove(string name)
		{
			lock (mLock)
			{
				BaseRemove(name);
			}
		}

		/// <summary>
		/// Removes all IGConfigImageModule elements from the collection.
		/// </summary>
		public void Clear()
		{
			lock (mLock)
			{
				BaseClear();
			}
		}

		/// <summary>
		/// Creates a clone of the collection holding clones of its modules.
		/// </summary>
		/// <returns>An object of type IGConfigImageModuleCollection.</returns>
		public object Clone()
		{
			IGConfigImageModuleCollection clone = new IGConfigImageModuleCollection();

			// Each module is cloned, so changing the copy never alters the modules of this
			// collection.
			foreach (IGConfigImageModule module in this)
			{
				clone.Add(module.Clone() as IGConfigImageModule);
			}

			return clone;
		}
		#endregion

		/// <summary>
		/// Every member except Clone takes this lock. The lock object is per instance, so it does
		/// not serialise access across collections.
		/// </summary>
		private object mLock = new object();
	}
	#endregion

	#region IGConfigImage
	/// <summary>
	/// A configuration element that handles an extension, and what modules
	/// can import files with that extension.
	/// </summary>
	internal sealed class IGConfigImage : ConfigurationElement, ICloneable
	{
		private object mLock = new object();

		public IGConfigImage(string inExtension)
		{
			lock (mLock)
			{
				Extension = inExtension;
			}
		}

		public IGConfigImage(string inExtension, IGConfigImageModuleCollection inModules)
		{
			lock (mLock)
			{
				Extension = inExtension;
				ImportModules = inModules;
			}
		}

		/// <summary>
		/// The extension of the images this code works with.
		/// </summary>
		[ConfigurationProperty("Extension", IsKey = true, IsRequired = true)]
		public string Extension
		{
			get
			{
				lock (mLock)
				{
					return (string)this["Extension"];
				}
			}
			set
			{
				lock (mLock)
				{
					this["Extension"] = value;
				}
			}
		}

		/// <summary>
		/// An IGConfigImageModuleCollection representing the modules that can
		/// import this kind of file.
		/// </summary>
		[ConfigurationProperty("ImportModules")]
		public IGConfigImageModuleCollection ImportModules
		{
			get
			{
				lock (mLock)
				{
					return (IGConfigImageModuleCollection)this["ImportModules"];
				}
			}
			set
			{
				lock (mLock)
				{
					this["ImportModules"] = value;
				}
			}
		}

		/// <summary>
		/// Create a clone of this IGConfigImage with a cloned module
		/// collection.
		/// </summary>
		public object Clone()
		{
			// The module collection is cloned too, so the copy and the original share no modules.
			// ImportModules must not be null here.
			return new IGConfigImage(Extension)
			{
				ImportModules = ImportModules.Clone() as IGConfigImageModuleCollection
			};
		}
	}
	#endregion
}
