/*
 * Typed wrapper over DictionaryBase that maps arbitrary keys to VirtualTreeNode values. Its
 * constructor is internal, so only this assembly creates instances.
 */
using System;
using System.Collections;

namespace PrireLin.Components.GUI.NativeControls.VirtualTreeview {
	public class VirtualTreeNodeDictionary : DictionaryBase {
		internal VirtualTreeNodeDictionary() {			
		}

		public virtual VirtualTreeNode this[object key] {
			get {
				return (VirtualTreeNode) Dictionary[key];
			}
			set {
				Dictionary[key] = value;
			}
		}

		public virtual void Add(object key, VirtualTreeNode node) {
			// Add throws on a duplicate key, while the indexer setter replaces the existing node.
			Dictionary.Add(key, node);
		}

		public virtual void Remove(object key) {
			Dictionary.Remove(key);
		}

		public virtual bool Contains(object key) {
			return Dictionary.Contains(key);
		}
	}
}
