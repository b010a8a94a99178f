/*
 * Read-only control that draws a bar from a subscribed string
 * "nominal;warningTolerance;errorEventValue". ObserverValueChanged parses that string and sets the
 * bar's limits, its single green range and its current value. The last string received is stored
 * and returned by GetCurrentValue. A string that cannot be parsed resets the bar.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBase.AggregationClasses;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Components.GUI.NativeControls;
using BrinoLin.BasicDataTypes;

namespace Caltevia.Gui.Online
{
	[System.ComponentModel.ToolboxItem(true)]
	public partial class DiagBar : ParameterControlBase
	{
		private string currentValue;

		public DiagBar()
		{
			InitializeComponent();
			// Overrides the Khaki colour set by the designer.
			valueRangesBar.BarColor = Color.Yellow;
		}

		#region ControlBase implementation
		/// <summary>
		/// Returns the visual control used for editing.
		/// </summary>
		/// <returns></returns>
		protected override Control GetEditControl()
		{
			return valueRangesBar;
		}

		protected override ParameterControlType GetEditControlType()
		{
			return ParameterControlType.ReadOnly;
		}

		protected override BrinoLin.BasicDataTypes.CoDIAValue  GetCurrentValue()
		{
			return new StringValue(currentValue);
		}
		#endregion

		#region IManageableControl implementation
		/// <summary>
		/// Called when the edit control is to be reset to the default (empty) mode.
		/// </summary>
		protected override void ResetControl()
		{
			valueRangesBar.Reset();
		}

		protected override void ControlStateChanged(bool enabled, bool readOnly)
		{
			// The readOnly flag is ignored because the control never edits anything.
			valueRangesBar.Enabled = enabled;
		}

		protected override void ValidateContent(out bool isValid, out bool isDataTypeCompliant)
		{
			isValid = true;
			isDataTypeCompliant = true;

		}

		protected override void ObserverValueChanged(BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.SubscriptionData updateEvent, out bool validationParamaterChanged)
		{
			validationParamaterChanged = false;
			// Updates carrying any other client reference are ignored.
			if (updateEvent.ClientReference == System.Int32.MinValue + 1)
			{
				StringValue val = updateEvent.Value as StringValue;
				BrinoLin.Infrastructure.DesignByContract.DbC.Assert(this, val != null, "updateEvent has a wrong DataType for this type of control!", null);
				// An unchanged string skips all work, including the reset below.
				if (val.Value != currentValue)
				{
					currentValue = val.Value;
					if (!string.IsNullOrEmpty(currentValue))
					{
						// For example, "100;10;95" gives a bar from 0 to 120, a green range from
						// 90 to 110, and a current value of 95.
						string[] result = currentValue.Split(new char[] { ';' });
						int nominal, warningTolerance, errorEventValue;
						if (result.Length == 3 &&
							int.TryParse(result[0], out nominal) &&
							int.TryParse(result[1], out warningTolerance) &&
							int.TryParse(result[2], out errorEventValue))
						{
							// One range is created the first time and reused by later updates.
							if (valueRangesBar.BarRanges.Count == 0)
							{
								valueRangesBar.BarRanges.Add(new ValueRangesBar.BarRange(Color.LimeGreen));
							}
							valueRangesBar.BarLowLimit = 0;
							// A negative tolerance draws 0..nominal instead. For example,
							// "50;-1;30" gives a bar up to 55, a range from 0 to 50, and a current
							// value of 30.
							if (warningTolerance < 0)
							{
								valueRangesBar.BarHighLimit = Convert.ToDouble(nominal) * 1.1;
								valueRangesBar.BarRanges[0].LowLimit = 0;
								valueRangesBar.BarRanges[0].HighLimit = nominal;
								valueRangesBar.CurrentValue = errorEventValue;
							}
							else
							{
								valueRangesBar.AutoSetMinMaxValues = true;
								valueRangesBar.ShowMinMaxValues = true;
								valueRangesBar.BarHighLimit = nominal + 2 * warningTolerance;
								valueRangesBar.BarRanges[0].LowLimit = nominal - warningTolerance;
								valueRangesBar.BarRanges[0].HighLimit = nominal + warningTolerance;
								if (errorEventValue != 0)
								{
									valueRangesBar.CurrentValue = errorEventValue;
								}
								else
								{
									// An error value of zero is passed to the bar as NaN rather
									// than as 0.
									valueRangesBar.CurrentValue = double.NaN;
								}
							}
							return;
						}
					}
					// Reached for a null or empty string, a part count other than three, or a part
					// that does not parse.
					valueRangesBar.Reset();
				}
			}
		}
		#endregion
	}
}
