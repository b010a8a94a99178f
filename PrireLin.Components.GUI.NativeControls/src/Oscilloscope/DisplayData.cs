/*
 * Keeps the scale of an oscilloscope view and converts between pixel positions and time or
 * voltage. Per-screen values are the division count times the per-division value, and per-pixel
 * values spread these over width - 1 or height - 1 pixel steps. Setting divisions, a per-division
 * value or the screen size recomputes the derived values. CurrentTime is the time shown at the
 * horizontal center. Changes raise ParametersChanged or CurrentTimeChanged unless events are
 * suspended.
 */
using System;
using System.Drawing;
namespace PrireLin.Components.GUI.NativeControls.Oscilloscope
{
	public class DisplayData : ICloneable
	{
		public event EventHandler CurrentTimeChanged;
		public event EventHandler ParametersChanged;
		private uint horzDivisions = 10;
		private uint vertDivisions = 8;
		private int eventsSuspendedCounter;
		private Size screenSize;
		private double horzScreenCenter;
		private double vertScreenCenter;
		private double timePerDiv;
		private double voltagePerDiv;
		private double timePerScreen;
		private double voltagePerScreen;
		private double timePerPixel;
		private double voltagePerPixel;
		private bool rasterCurrentTime;
		private double currentTime;
		private Size overviewScreenSize;
		private int overviewVertScreenCenter;
		private Size oscilloscopeSize;
		/// <summary>
		/// Sets the per-division values before the screen size, so SetScreenSize then computes the
		/// per-pixel values for a 100 by 100 screen.
		/// </summary>
		public DisplayData(bool rasterCurrentTime)
		{
			this.rasterCurrentTime = rasterCurrentTime;
			this.TimePerDivision   = 1 /* Dummy, irrelevant */;
			this.VoltagePerDivision   = 1 /* Dummy, irrelevant */;
			this.SetScreenSize(new Size(100, 100));
		}
		public Size OscilloscopeSize
		{
			get
			{
				return this.oscilloscopeSize;
			}
		}
		public double CurrentTime
		{
			get
			{
				return this.currentTime;
			}
			set
			{
				// With rastering on, the time is snapped through OscilloscopeCore.Round to a whole
				// number of pixel steps.
				if(this.rasterCurrentTime)
					this.currentTime = OscilloscopeCore.Round(value / this.timePerPixel) * this.timePerPixel;
				else
					this.currentTime = value;
				if(this.CurrentTimeChanged != null && this.eventsSuspendedCounter == 0)
					this.CurrentTimeChanged(this, EventArgs.Empty);
			}
		}
		public Size ScreenSize
		{
			get
			{
				return this.screenSize;
			}
		}
		public int ScreenWidth
		{
			get
			{
				return this.screenSize.Width;
			}
		}
		public int ScreenHeight
		{
			get
			{
				return this.screenSize.Height;
			}
		}
		public double HorizontalScreenCenter
		{
			get
			{
				return this.horzScreenCenter;
			}
		}
		public double VerticalScreenCenter
		{
			get
			{
				return this.vertScreenCenter;
			}
		}
		public uint HorizontalDivisions
		{
			get
			{
				return this.horzDivisions;
			}
			set
			{
				// Integer division rounds down to an even count, so 11 becomes 10 and 1 becomes 0.
				this.horzDivisions = value / 2 * 2 /* Discard odd part */;
				this.timePerScreen = this.timePerDiv * this.horzDivisions;
				// Uses width - 1 because the first and last pixels bound the screen. Example: 10
				// divisions of 1 ms over 100 pixels give 10/99 ms per pixel.
				this.timePerPixel = this.timePerScreen / (this.screenSize.Width-1);
				// ParametersChanged handlers receive null event args, not EventArgs.Empty.
				if(this.ParametersChanged != null && this.eventsSuspendedCounter == 0)
					this.ParametersChanged(this, null);
			}
		}
		public uint VerticalDivisions
		{
			get
			{
				return this.vertDivisions;
			}
			set
			{
				this.vertDivisions = value / 2 * 2 /* Discard odd part */;
				this.voltagePerScreen = this.voltagePerDiv * this.vertDivisions;
				this.voltagePerPixel = this.voltagePerScreen / (this.screenSize.Height-1);
				if(this.ParametersChanged != null && this.eventsSuspendedCounter == 0)
					this.ParametersChanged(this, null);
			}
		}
		public double TimePerDivision
		{
			get
			{
				return this.timePerDiv;
			}
			set
			{
				this.timePerDiv = value;
				this.timePerScreen = this.horzDivisions * this.timePerDiv;
				this.timePerPixel = this.timePerScreen / (this.screenSize.Width-1);
				if(this.ParametersChanged != null && this.eventsSuspendedCounter == 0)
					this.ParametersChanged(this, null);
			}
		}

		public double VoltagePerDivision
		{
			get
			{
				return this.voltagePerDiv;
			}
			set
			{
				this.voltagePerDiv = value;
				this.voltagePerScreen = this.vertDivisions * this.voltagePerDiv;
				this.voltagePerPixel = this.voltagePerScreen / (this.screenSize.Height-1);
				if(this.ParametersChanged != null && this.eventsSuspendedCounter == 0)
					this.ParametersChanged(this, null);
			}
		}
		public double TimePerScreen
		{
			get
			{
				return this.timePerScreen;
			}
		}
		public double VoltagePerScreen
		{
			get
			{
				return this.voltagePerScreen;
			}
		}
		public double TimePerPixel
		{
			get
			{
				return this.timePerPixel;
			}
		}
		public double VoltagePerPixel
		{
			get
			{
				return this.voltagePerPixel;
			}
		}

		public double SmallStep
		{
			get
			{
				// Equals two pixels' worth of time; LargeStep equals twenty.
				return 1e-0 * 2 * this.timePerPixel;
			}
		}
		public double LargeStep
		{
			get
			{
				return 1e-0 * 2 * 10 * this.timePerPixel;
			}
		}

		public Size OverviewScreenSize
		{
			get
			{
				return this.overviewScreenSize;
			}
		}
		public int OverviewScreenWidth
		{
			get
			{
				return this.overviewScreenSize.Width;
			}
		}
		public int OverviewScreenHeight
		{
			get
			{
				return this.overviewScreenSize.Height;
			}
		}
		public int OverviewVertScreenCenter
		{
			get
			{
				return this.overviewVertScreenCenter;
			}
			set
			{
				this.overviewVertScreenCenter = value;
			}
		}
		public double LeftTime
		{
			get
			{
				return this.PointToTime(0);
			}
		}
		public double RightTime
		{
			get
			{
				return this.PointToTime(this.screenSize.Width-1);
			}
		}
		public void SuspendEvents()
		{
			this.eventsSuspendedCounter++;
		}
		/// <summary>
		/// Must be paired with SuspendEvents. Only the call that brings the counter back to 0 may
		/// raise ParametersChanged, and CurrentTimeChanged is not replayed for changes made while
		/// suspended. An extra call pushes the counter below 0 and keeps events off.
		/// </summary>
		public void ResumeEvents(bool triggerParametersChangedEvent)
		{
			this.eventsSuspendedCounter--;
			if(this.eventsSuspendedCounter == 0)
				if(triggerParametersChangedEvent && this.ParametersChanged != null)
					this.ParametersChanged(this, null);
		}

		/// <summary>
		/// Recomputes the centers and per-pixel values from the stored per-screen values, so the
		/// division settings survive a resize. Example: width 100 gives a center of 49.5.
		/// </summary>
		internal void SetScreenSize(Size screenSize)
		{
			this.screenSize = screenSize;
			this.horzScreenCenter = (this.screenSize.Width-1) * 0.5;
			this.vertScreenCenter = (this.screenSize.Height-1) * 0.5;
			this.timePerPixel = this.timePerScreen / (this.screenSize.Width-1);
			this.voltagePerPixel = this.voltagePerScreen / (this.screenSize.Height-1);
			if(this.ParametersChanged != null && this.eventsSuspendedCounter == 0)
				this.ParametersChanged(this, null);
		}
		internal void SetOverviewScreenSize(Size overviewScreenSize)
		{
			this.overviewScreenSize = overviewScreenSize;
			// Uses an integer center, unlike the fractional main-screen center, and raises no
			// event.
			this.overviewVertScreenCenter = (this.overviewScreenSize.Height-1) / 2;
		}
		internal void SetOscilloscopeSize(Size oscilloscopeSize)
		{
			this.oscilloscopeSize = oscilloscopeSize;
		}
		/// <summary>
		/// The center pixel maps to CurrentTime. With width 100, x = 0 lies 49.5 pixel steps
		/// earlier.
		/// </summary>
		public double PointToTime(int xValue)
		{
			return this.currentTime + (xValue - this.horzScreenCenter) * this.timePerPixel;
		}
		public int TimeToPoint(double time)
		{
			// Rounds the pixel offset to one decimal before OscilloscopeCore.Round, so a quotient
			// like 2.0499999 becomes 2.0 first.
			double f = Math.Round((time - this.currentTime) / this.timePerPixel, 1);
			int x = (int)OscilloscopeCore.Round(this.horzScreenCenter + f);
			return x;
		}
		public double PointToVoltage(int yValue)
		{
			// Screen y grows downward, so the sign is flipped: points above the center give
			// positive voltages, and the center is 0 V.
			return (yValue - this.vertScreenCenter) * this.voltagePerPixel * -1.0;
		}
		public int VoltageToPoint(double voltage)
		{
			double f = Math.Round(voltage / this.voltagePerPixel, 1);
			int y = (int)OscilloscopeCore.Round(this.vertScreenCenter - f);
			return y;
		}

		public object Clone()
		{
			// MemberwiseClone also copies the event delegates, so they are cleared to keep the
			// copy from notifying the original's subscribers.
			DisplayData d = (DisplayData)this.MemberwiseClone();
			d.ParametersChanged = null;
			d.CurrentTimeChanged = null;
			return d;
		}
	}
}
