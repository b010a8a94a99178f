using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls
{
	/// <summary>
	/// A progress bar that shows either the value (continuous) or a running marquee; the marquee
	/// runs between <see cref="Start"/> and <see cref="Stop"/> with <see cref="MarqueeInterval"/>
	/// milliseconds per step.
	/// </summary>
	[ToolboxItem(true)]
	public class AdvancedProgressBar : ProgressBar
	{
		private ProgressBarType progressBarType = ProgressBarType.Default;
		private int marqueeInterval = 100;
		private bool isRunning;

		[DefaultValue(ProgressBarType.Default), Category("Behavior")]
		public ProgressBarType ProgressBarType
		{
			get { return progressBarType; }
			set
			{
				if (value != progressBarType)
				{
					if (isRunning)
						Stop();
					progressBarType = value;
					Style = value == ProgressBarType.Marquee ? ProgressBarStyle.Marquee : ProgressBarStyle.Continuous;
					if (Style == ProgressBarStyle.Marquee)
						MarqueeAnimationSpeed = 0;
				}
			}
		}

		/// <summary>Gets or sets the time in milliseconds between two marquee steps.</summary>
		[DefaultValue(100), Category("Behavior")]
		public int MarqueeInterval
		{
			get { return marqueeInterval; }
			set
			{
				marqueeInterval = Math.Max(1, value);
				if (isRunning)
					MarqueeAnimationSpeed = marqueeInterval;
			}
		}

		[Browsable(false)]
		public bool IsRunning
		{
			get { return isRunning; }
		}

		/// <summary>Starts the marquee.</summary>
		public void Start()
		{
			isRunning = true;
			if (Style == ProgressBarStyle.Marquee)
				MarqueeAnimationSpeed = marqueeInterval;
		}

		/// <summary>Stops the marquee where it is.</summary>
		public void Stop()
		{
			isRunning = false;
			if (Style == ProgressBarStyle.Marquee)
				MarqueeAnimationSpeed = 0;
		}

		/// <summary>Stops the marquee and sets the bar back to its minimum.</summary>
		public void Reset()
		{
			Stop();
			Value = Minimum;
			if (Style == ProgressBarStyle.Marquee)
			{
				// A marquee restarts from the left only when the style is set again.
				Style = ProgressBarStyle.Continuous;
				Style = ProgressBarStyle.Marquee;
			}
		}
	}
}
