using System;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.DataObjects
{
	/// <summary>
	/// <para>
	/// Implements a <see cref="U32DataObject"/> that has a <see cref="System.Windows.Forms.ProgressBar"/> as HMI.
	/// </para>
	/// </summary>
	public class ProgressDataObject : U32DataObject
	{
		#region Construction/destruction

		/// <summary>
		/// Constructs a new <see cref="ProgressDataObject"/>.
		/// </summary>
		public ProgressDataObject() : base() {}

		/// <summary>
		/// Constructs a new <see cref="ProgressDataObject"/>.
		/// </summary>
		/// <param name="value">value</param>
		public ProgressDataObject(uint value) : base(value) {}

		#endregion

		#region StaticTemplate

		/// <summary>
		/// <para>
		/// Implementation of the static <see cref="DataObjectTemplate"/>.
		/// </para>
		/// </summary>
		private class TemplateImplementation : DataObjectTemplate
		{
			/// <summary>
			/// Created lazily on first access and then shared by all progress objects.
			/// </summary>
			private static TemplateImplementation _instance;

			private TemplateImplementation()
			{
				// Inherits the U32 template, so Min, Max and Value behave as in U32DataObject. Max
				// is overridden to default to 100.
				this.Parent = U32DataObject.GetStaticTemplate;

				this.Name = "ProgressDataObjectStaticTemplate";

				this.AddAttribute("Max", new U32DataObject(100));
				this.AddAttribute("IsMarquee", new BooleanDataObject( false));
			}

			public static DataObjectTemplate Instance()
			{
				if(_instance == null)
					_instance = new TemplateImplementation();

				return _instance;
			}



		}

		/// <summary>
		/// Returns the static <see cref="DataObjectTemplate"/> of this instance.
		/// </summary>
		public override DataObjectTemplate StaticTemplate
		{
			get { return GetStaticTemplate; }
		}

		/// <summary>
		/// Returns the static <see cref="DataObjectTemplate"/>.
		/// </summary>
		public static DataObjectTemplate GetStaticTemplate
		{
			get { return TemplateImplementation.Instance(); }
		}

		#endregion

		#region DisplayStyle


		/// <summary>
		/// Defines marquee speed.
		/// </summary>
		public enum MarqueeStyle : uint
		{
			/// <summary>
			/// Empty
			/// </summary>
			Empty = 0,
			/// <summary>
			/// Default
			/// </summary>
			DefaultInterval = 50,
			/// <summary>
			/// Full
			/// </summary>
			Full = uint.MaxValue
		}

		/// <summary>
		/// <para>Returns or sets whether the progress is displayed in marquee style.
		/// </para>
		/// </summary>
		public bool IsMarquee
		{
			// Reads the template attribute IsMarquee, which defaults to false.
			get { return ((BooleanValue) this["IsMarquee"]).Value; }
			set {
				this.GetAttributeDataObject("IsMarquee").VariantValue = new BooleanValue(value);
			}
		}

		#endregion

		#region Progress handling methods

		/// <summary>
		/// Enables Marquee progress with initial speed.
		/// </summary>
		/// <param name="marqueeSpeed">speed - @see <see cref="MarqueeStyle" /> for defaults</param>
		public void EnableMarqueeProgress(uint marqueeSpeed = (uint)MarqueeStyle.DefaultInterval)
		{
		    // The object is made not applicable while Min, Max and Value change, and applicable
		    // again only at the end, so no half-updated state shows as applicable.
		    if (this.IsApplicable)
		        this.IsApplicable = false;
		    
		    this.IsMarquee = true;
		    
		    // Min and Max are only widened, never narrowed, so the speed always fits the range.
		    // For example, with Min 0 and Max 100, a speed of 150 raises Max to 150.
		    if (this.Min > marqueeSpeed)
		        this.Min = marqueeSpeed;
		    if (this.Max < marqueeSpeed)
		        this.Max = marqueeSpeed;

		    // In marquee mode Value carries the speed, not progress.
		    this.Value = marqueeSpeed;
		    
		    this.IsApplicable = true;
		}


		/// <summary>
		/// Enables displaying the progress and sets the initial values.
		/// </summary>
		/// <param name="minimum">minimum</param>
		/// <param name="maximum">maximum</param>
		/// <param name="value">value - if value is null then value is set to minimum</param>
		/// <remarks><paramref name="minimum"/> has to be smaller than or equal to <paramref name="maximum"/>.</remarks>
		public void EnableProgress(uint minimum, uint maximum, uint? value = null)
		{
			// Both asserts run before any state changes, so invalid arguments are reported before
			// the range is touched.
			DbC.Assert(this, minimum <= maximum, "minimum needs to be smaller than or equal to maximum!");

			DbC.Assert(this, !value.HasValue || ( (minimum <= value.Value) && (value.Value <= maximum) ), "value needs to be located between minimum and maximum!");

			if(this.IsApplicable)
				this.IsApplicable = false;

			// Only changed bounds are assigned, which avoids writes that would not change
			// anything.
			if(minimum != this.Min)
				this.Min = minimum;

			if(maximum != this.Max)
				this.Max = maximum;

			// A null value starts the progress at minimum. For example, EnableProgress(10, 50)
			// gives a Value of 10.
			this.Value = value??minimum;

			// Switching back from marquee mode happens after the range and value are set.
			if(IsMarquee)
				IsMarquee = false;

			this.IsApplicable = true;
		}

		/// <summary>
		/// Increments the progress indicator by the specified value.
		/// </summary>
		/// <param name="increment">the amount by which to increment the progress indicator.</param>
		public void IncrementProgress(uint increment = 1)
		{
			DbC.Assert(this, this.IsApplicable, "Progress needs to be enabled to be increased!");

			// The result is capped at Max. For example, with Value 95, Max 100 and an increment of
			// 10, the result is 100.
			this.Value = Math.Min(this.Value+increment, this.Max );
		}

		/// <summary>
		/// Sets the progress to the specified value, limited to the range between minimum and maximum.
		/// </summary>
		/// <param name="value">Value.</param>
		public void SetProgress(uint value = 1)
		{
			DbC.Assert(this, this.IsApplicable, "Progress needs to be enabled to be set!");

			// Clamps into [Min, Max]. For example, with a range of 10 to 50, 5 gives 10 and 70
			// gives 50.
			this.Value = Math.Max(this.Min, Math.Min(value, this.Max));
		}

		/// <summary>
		/// Disables the progress.
		/// </summary>
		public void DisableProgress()
		{
			// Only the applicable flag changes; Value, Min and Max are kept.
			this.IsApplicable = false;
		}

		#endregion
	}
}
