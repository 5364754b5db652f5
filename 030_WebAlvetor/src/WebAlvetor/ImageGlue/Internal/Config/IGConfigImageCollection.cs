/*
 * Holds the image entries of a configuration section as a ConfigurationElementCollection keyed by
 * each entry's Extension, so the string indexer and Remove(String) find entries by extension. The
 * configuration system builds entries through the two CreateNewElement overrides. The indexers and
 * mutators each wrap the matching base call in a lock on a per-instance object. Clone copies each
 * entry through its own Clone into a new collection.
 */
using System;
using System.Configuration;

using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf8.Objects;
using WebAlvetor.ABCpdf8.Atoms;

namespace WebAlvetor.ImageGlue.Internal.Config {
    internal sealed class IGConfigImageCollection : ConfigurationElementCollection, ICloneable {
        #region Members

        #region private

        /// <summary>
        /// Per-instance lock taken by the key lookup, the indexers and the mutators; it only orders
        /// calls made through this class.
        /// </summary>
        private Object mLock = new Object();

        #endregion

        #region protected

        protected override ConfigurationElement CreateNewElement() {
            return new IGConfigImage(String.Empty);
        }
        protected override ConfigurationElement CreateNewElement(string imageName) {
            return new IGConfigImage(imageName);
        }
        /// <summary>
        /// The key is the Extension, so two entries with the same extension count as the same key.
        /// </summary>
        protected override Object GetElementKey(ConfigurationElement element) {
            lock(mLock) {
                return ((IGConfigImage)element).Extension;
            }
        }
        
        #endregion

        #region public

        public IGConfigImage this[int index] {
            get {
                lock (mLock) {
                    return (IGConfigImage)BaseGet(index);
                }
            }
            // Replacing at an index removes the current entry first, so the new one takes that
            // position instead of pushing the old one along.
            set {
                lock (mLock) {
                    if (BaseGet(index) != null) {
                        BaseRemoveAt(index);
                    }
                    BaseAdd(index, value);
                }
            }
        }
        new public IGConfigImage this[string Name] {
            get {
                lock(mLock) {
                    return (IGConfigImage)BaseGet(Name);
                }
            }
        }
        public int IndexOf(IGConfigImage image) {
            lock(mLock) {
                return BaseIndexOf(image);
            }
        }
        public void Add(IGConfigImage image) {
            lock (mLock) {
                BaseAdd(image);
            }
        }
        /// <summary>
        /// Does nothing when the entry is absent; otherwise removal goes by its Extension key, so
        /// whatever entry holds that key is removed.
        /// </summary>
        public void Remove(IGConfigImage image) {
            lock(mLock) {
                if (BaseIndexOf(image)>=0) {
                    BaseRemove(image.Extension);
                }
            }
        }
        public void RemoveAt(int index) {
            lock(mLock) {
                BaseRemoveAt(index);
            }
        }
        public void Remove(String name) {
            lock(mLock) {
                BaseRemove(name);
            }
        }
        public void Clear() {
            lock(mLock) {
                BaseClear();
            }
        }

        #region ICloneable Members

        /// <summary>
        /// Builds the copy through Add, so entries keep their order and keys, while each entry is
        /// copied by its own Clone.
        /// </summary>
        public object Clone() {
            IGConfigImageCollection newConfigImgCollection = new IGConfigImageCollection();
            foreach (IGConfigImage configImg in this) {
                newConfigImgCollection.Add(configImg.Clone() as IGConfigImage);
            }
            return newConfigImgCollection;
        }

        #endregion
        #endregion
        #endregion
    }
}
