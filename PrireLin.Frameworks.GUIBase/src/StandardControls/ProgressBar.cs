/*
 * Shows a read-only progress value fed by data subscriptions and estimates the time left.
 * ObserverValueChanged receives U32 progress updates plus minimum, maximum and marquee-mode
 * updates, and forwards them to the inner AdvancedProgressBar. In continuous mode each value sets
 * the bar position; in marquee mode values start, stop or reset the animation unless
 * IgnoreValueOnMarquee is set. After each progress, minimum or maximum update, UpdateRemainingTime
 * recomputes the estimate from the first non-minimum value and its timestamp. ResetControl clears
 * that timing state and restores the 0..100 continuous defaults.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Application.DataAccess;

using PrireLin.Frameworks.GUIBase.AggregationClasses;
using PrireLin.Frameworks.GUIBase.BaseControls;

using PrireLin.Components.GUI.NativeControls;

namespace PrireLin.Frameworks.GUIBase.StandardControls
{
    /// <summary>
    /// Displays a progress bar
    /// </summary>
    [ToolboxBitmap(typeof(System.Windows.Forms.ProgressBar))]
    [ToolboxItem(true)]
    public class ProgressBar : PrireLin.Frameworks.GUIBase.BaseControls.ParameterControlBase 
	{
        private System.ComponentModel.Container components = null;
        private AdvancedProgressBar progressbarValue;

        /// <summary>
        /// Last progress update received; GetCurrentValue returns it, and it is null after
        /// ResetControl until a new update arrives.
        /// </summary>
        private BrinoLin.BasicDataTypes.U32Value currentValue;
        private bool isMarquee = false;
        private bool ignoreValueOnMarquee = false;

        /// <summary>
        /// Bar position and time of the first update above Minimum, which anchor the rate estimate;
        /// DateTime.MinValue means no anchor is set yet.
        /// </summary>
        private int firstNonNullProgressValue = 0;
        private DateTime firstNonNullProgressValueTime = DateTime.MinValue;
        /// <summary>
        /// TimeSpan.MinValue means no estimate is available.
        /// </summary>
        private TimeSpan estimatedRemainingTime = TimeSpan.MinValue;

        //----------------------------------------------------------------
        // Control Initialization
        //----------------------------------------------------------------

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.progressbarValue = new AdvancedProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // progressbarValue
            // 
            this.progressbarValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.progressbarValue.Location = new System.Drawing.Point(0, 0);
            this.progressbarValue.Margin = new System.Windows.Forms.Padding(0);
            this.progressbarValue.Name = "progressbarValue";
            this.progressbarValue.Size = new System.Drawing.Size(274, 20);
            this.progressbarValue.TabIndex = 0;
            // 
            // ProgressBar
            // 
            this.Controls.Add(this.progressbarValue);
            this.Name = "ProgressBar";
            this.Size = new System.Drawing.Size(464, 40);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Keys passed to AddSubscription and matched against ClientReference in
        /// ObserverValueChanged.
        /// </summary>
        private enum SubscriptionID
        {
            Minimum = 1,
            Maximum,
            IsMarquee
        }

        public ProgressBar() : base()	
        {
            InitializeComponent();
            tooltipControlClient.AddTooltipControl(this.progressbarValue);
        }

        //----------------------------------------------------------------
        // Control Properties
        //----------------------------------------------------------------

        [Browsable(false)]
        public TimeSpan EstimatedRemainingTime
        {
            get
            {
                return estimatedRemainingTime;
            }
        }

        /// <summary>
        /// When true, marquee mode runs at a fixed interval of 50 once enabled, and incoming
        /// progress values no longer start, stop or reset it.
        /// </summary>
        [DefaultValue(false)]
        public bool IgnoreValueOnMarquee
        {
            get
            {
                return ignoreValueOnMarquee;
            }
            set
            {
                ignoreValueOnMarquee = value;
            }
        }


        //----------------------------------------------------------------
        // Control Implementation
        //----------------------------------------------------------------

        protected override Control GetEditControl()
        {
            return progressbarValue;
        }

        protected override ParameterControlType GetEditControlType()
        {
            return ParameterControlType.ReadOnly;
        }

        protected override CoDIAValue GetCurrentValue()
        {
            return currentValue;
        }

        protected override void ControlStateChanged(bool enabled, bool readOnly)
        {
            // Only enabled is applied; readOnly has no effect, matching the ReadOnly edit-control
            // type returned above.
            progressbarValue.Enabled = enabled;
            return;
        }


        protected override void ResetControl()
        {
            // Restores defaults but leaves IgnoreValueOnMarquee untouched, since that is a
            // configured property rather than data state.
            progressbarValue.ProgressBarType = ProgressBarType.Continous;
            progressbarValue.Minimum = 0;
            progressbarValue.Maximum = 100;
            progressbarValue.Value = 0;
            isMarquee = false;
            currentValue = null;
            firstNonNullProgressValue = 0;
            firstNonNullProgressValueTime = DateTime.MinValue;
            estimatedRemainingTime = TimeSpan.MinValue;
        }

        protected override void AddObserver(Observer parameterObserver)
        {
            this.parameterObserver.AddSubscription((int)SubscriptionID.Minimum, FullDataPath.Append(new DataPath("Min")));
            this.parameterObserver.AddSubscription((int)SubscriptionID.Maximum, FullDataPath.Append(new DataPath("Max")));
            this.parameterObserver.AddSubscription((int)SubscriptionID.IsMarquee, FullDataPath.Append(new DataPath("IsMarquee")));
        }


        protected override void ObserverValueChanged(BaseSubscriptionService.SubscriptionData updateEvent,
            out bool validationParamaterChanged)
        {
            validationParamaterChanged = false;

            switch (updateEvent.ClientReference)
            {
                // The update under this case constant carries the U32 progress value itself; any
                // other data type fails the contract.
                case -2147483647:
                    if (updateEvent.Value is U32Value)
                    {
                        currentValue = updateEvent.Value as U32Value;
                        // In marquee mode the value does not move the bar, so UpdateRemainingTime
                        // keeps working on the last continuous position.
                        if (isMarquee)
                        {
                            if (!ignoreValueOnMarquee)
                            {
                                // ignore if no value -> we have to manage it differently because of the WinAPI impls.
                                if (currentValue.Value == 0)
                                {
                                    if (progressbarValue.IsRunning)
                                    {
                                        progressbarValue.Stop();
                                    }
                                    progressbarValue.Reset();
                                }
                                    // stop it
                                else if (currentValue.Value == uint.MaxValue)
                                {
                                    progressbarValue.Stop();
                                }
                                else
                                {
                                    // Any value other than 0 and uint.MaxValue becomes the
                                    // animation interval, so a value of 30 sets MarqueeInterval to
                                    // 30 and starts the animation.
                                    progressbarValue.MarqueeInterval = Convert.ToInt32(currentValue.Value);
                                    progressbarValue.Start();
                                }
                            }
                        }
                        else
                        {
                            progressbarValue.Value = Convert.ToInt32(currentValue.Value);
                        }

                        UpdateRemainingTime();
                    }
                    else
                    {
                        DbC.Fail(this, "DeviceModelValue does not match the expected DataType in control!");
                    }
                    break;
                case (int)SubscriptionID.Minimum:
                    // Minimum and Maximum change the range the estimate uses, so the estimate is
                    // recomputed as well.
                    progressbarValue.Minimum = Convert.ToInt32(updateEvent.Value.BoxedValue);
                    UpdateRemainingTime();
                    break;
                case (int)SubscriptionID.Maximum:
                    progressbarValue.Maximum = Convert.ToInt32(updateEvent.Value.BoxedValue);
                    UpdateRemainingTime();
                    break;
                case (int)SubscriptionID.IsMarquee:
                    // This cast expects a BooleanValue; a value of any other type makes the cast
                    // throw.
                    isMarquee = ((BooleanValue)updateEvent.Value).Value;
                    if (isMarquee)
                    {
                        progressbarValue.ProgressBarType = ProgressBarType.Marquee;
                        if (ignoreValueOnMarquee)
                        {
                            progressbarValue.MarqueeInterval = 50;
                            progressbarValue.Start();
                        }
                    }
                    else
                    {
                        // Stops the animation only when it was started by the fixed-interval
                        // branch above, then returns the bar to continuous drawing.
                        if (ignoreValueOnMarquee && progressbarValue.ProgressBarType == ProgressBarType.Marquee)
                        {
                            progressbarValue.Stop();
                        }
                        progressbarValue.ProgressBarType = ProgressBarType.Continous;
                    }
                    break;
                default: break;
            }
        }


        /// <summary>
        /// Extrapolates linearly from the first position above Minimum. Example: the anchor is 10
        /// at time T, and 20 seconds later the value is 30. That gives 20 steps in 20 s, or 1 s per
        /// step. With Maximum 100 the remaining 70 steps give an estimate of 70 s.
        /// </summary>
        private void UpdateRemainingTime()
        {
            // we can't calculate a remaining time in this case
            if (progressbarValue.Value == progressbarValue.Minimum)
            {
                // A return to Minimum drops the anchor, so the next value above Minimum starts a
                // fresh measurement.
                firstNonNullProgressValueTime = DateTime.MinValue;
                estimatedRemainingTime = TimeSpan.MinValue;
                return;
            }

            // no first value set yet. This is going to be the first one
            if (firstNonNullProgressValueTime == DateTime.MinValue)
            {
                firstNonNullProgressValueTime = DateTime.Now;
                firstNonNullProgressValue = progressbarValue.Value;
                // One point gives no rate, so the estimate stays unknown until a second, different
                // position arrives.
                estimatedRemainingTime = TimeSpan.MinValue;
                return;
            }

            // computate
            int progressDifference = progressbarValue.Value - firstNonNullProgressValue;
            // With no movement since the anchor, the previous estimate is kept, which avoids
            // dividing by zero.
            if (progressDifference != 0)
            {
                TimeSpan timeDifference = DateTime.Now - firstNonNullProgressValueTime;
                double timePerProgress = timeDifference.TotalSeconds / progressDifference;

                int remainingProgress = progressbarValue.Maximum - progressbarValue.Value;
                estimatedRemainingTime = TimeSpan.FromSeconds(remainingProgress * timePerProgress);
            }
        }

        override protected void ValidateContent(out bool isValid, out bool isDataTypeCompliant)
        {
            // Always valid, because the control shows data and has no user input to check.
            isValid = true;
            isDataTypeCompliant = true;
        }
    }
}
