/*
 * Supplies small layout helpers: a layout element that simply holds a fixed rectangle, a
 * dictionary mapping LayoutElement keys to ILayoutElement objects, and a holder of string
 * constants used as label ids.
 */
using System;
using System.Drawing;
using System.Collections;

namespace PrireLin.Components.GUI.NativeControls.Oscilloscope {
	internal class VirtualLayoutElement : ILayoutElement {
		Rectangle layoutRect;

		public VirtualLayoutElement() {
			layoutRect = Rectangle.Empty;
		}

		public VirtualLayoutElement(Rectangle layoutRect) {
			this.layoutRect = layoutRect;
		}

		/// <summary>
		/// Always false; the element reports no relative layout and just returns whatever Bounds
		/// was last set.
		/// </summary>
		public bool RelativeLayout {
			get {
				return false;
			}
		}

		public Rectangle Bounds {
			get {
				return layoutRect;
			}
			set {
				layoutRect = value;
			}
		}
	}

	internal class LayoutElements : DictionaryBase {
		public ILayoutElement this[LayoutElement layoutElement] {
			get {
				// A key that is not present yields null, since the underlying Hashtable returns
				// null for a missing key and the cast passes it through.
				return (ILayoutElement)Dictionary[layoutElement];
			}
		}

		public void Add(LayoutElement layoutElement, ILayoutElement element) {
			// Adding a key that is already present throws, so callers can test with Contains
			// first.
			Dictionary.Add(layoutElement, element);
		}

		public bool Contains(LayoutElement layoutElement) {
			return Dictionary.Contains(layoutElement);
		}
	}

	internal sealed class LabelId {
		public const string ContextOverview = "CursorContextOverview";
		public const string ContextScope = "CursorContextScope";
		public const string RecordDate = "RecordDate";
		public const string RecordLength = "RecordLength";
		public const string SamplingRate = "SamplingRate";
		public const string TriggerPoint = "TriggerPoint";
		public const string TriggerEvent = "TriggerEvent";
		public const string Description = "Description";

		/// <summary>
		/// The private constructor keeps the class from being created; only its constants are meant
		/// to be used.
		/// </summary>
		private LabelId() {}
	}
}
