/*
 * Keeps values by key in memory and, once the entry count exceeds the maximum, evicts the least
 * recently used fifth, where use is the last successful lookup or the write. Each entry records
 * its own last-use time, and lookups refresh it.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf11.Elements {
	internal sealed class Cache<TKey, TVal> {
		private int m_max;
		private double m_drain_fraction = 0.2;

		private Dictionary<TKey, Item> m_dict = new Dictionary<TKey, Item>();

		public Cache(int max = 1000) {
			m_max = max;
		}

		public bool TryGetValue(TKey key, out TVal val) {
			lock (this) {
				Item v = null;
				m_dict.TryGetValue(key, out v);
				if (v != null) {
					v.usetime = DateTime.Now;
					val = v.val;
					return true;
				} else {
					val = default(TVal);
					return false;
				}
			}
		}

		public void Set(TKey key, TVal val) {
			// Flushing happens before the insert, so the count can stand at max + 1 until the next
			// Set.
			FlushIfNecessary();
			lock (this) {
				m_dict[key] = new Item(val);
			}
		}

		public void FlushIfNecessary() {
			if (m_dict.Count > m_max) {
				lock (this) {
					int i, n;
					var list = new List<KeyValuePair<TKey, Item>>();
					foreach (var kvp in m_dict) {
						list.Add(kvp);
					}
					list.Sort((a, b) => a.Value.usetime.CompareTo(b.Value.usetime));
					// Example: with max 1000, the 1001st Set finds 1001 entries and removes
					// (int)(1001 * 0.2) = 200 of them.
					n = (int)(m_dict.Count * m_drain_fraction);
					for (i = 0; i < n; i++) {
						m_dict.Remove(list[i].Key);
					}
				}
			}
		}

		sealed class Item {
			public TVal val;
			public DateTime usetime;

			public Item(TVal val) {
				this.val = val;
				usetime = DateTime.Now;
			}
		}

	} // class
} // namespace
