namespace PrireLin.Components.GUI.NativeControls.Oscilloscope {
	using System;

	public class ZoomManager {
		// data
		private DisplayData displayData;
		private OscilloscopeDataStore osciDataStore;
		/// <summary>
		/// Fixed zoom ladder in time per division, ascending; index 0 is the furthest zoom in.
		/// </summary>
		private double[] zoomSteps = new double[] { 0.005, 0.010, 0.016, 0.032, 0.050, 0.100, 0.200, 0.500, 1, 2 };
		/// <summary>
		/// -1 means the current time per division was set freely and is not on the ladder.
		/// </summary>
		private int zoomStep = -1;

		// construction
		internal ZoomManager(DisplayData displayData) {
			this.displayData = displayData;
		}

		// properties
		internal OscilloscopeDataStore OsciDataStore {
			get {
				return osciDataStore;
			}
			set {
				osciDataStore = value;
			}
		}

		public bool CanZoomIn {
			get {
				if (osciDataStore == null) {
					return false;
				}
				return displayData.TimePerDivision > zoomSteps[0];
			}
		}

		public bool CanZoomOut {
			get {
				if (osciDataStore == null) {
					return false;
				}
				return displayData.TimePerDivision < zoomSteps[zoomSteps.Length-1];
			}
		}

		/// <summary>
		/// Gets the data points per pixel if the record were displayed using the current
		/// time per division and baseTime. Returns NaN if no oscilloscope data loaded.
		/// </summary>
		public double DataPointsPerPixel {
			get {
				if (osciDataStore == null) {
					return double.NaN;
				}
				// Samples per pixel if the whole record spanned one screen width, divided by the
				// share of the record that one screen shows.
				double pointsPerScreenWidth = osciDataStore.DisplayData.Size / (double)displayData.ScreenWidth;
				double percentOfData = osciDataStore.DisplayData.TimeLength / displayData.TimePerScreen;
				return pointsPerScreenWidth / percentOfData;
			}
		}

		// methods
		public void ZoomToRange(double leftTime, double rightTime) {
			zoomStep = -1;
			displayData.SuspendEvents();
			displayData.CurrentTime = (leftTime + rightTime) / 2.0;
			// Spreads the requested range over all horizontal divisions, centred on its midpoint;
			// events stay suspended so listeners see one combined change.
			displayData.TimePerDivision = (rightTime - leftTime) / displayData.HorizontalDivisions;
			displayData.ResumeEvents(true);
		}

		public void Zoom1to1() {
			if (osciDataStore == null) {
				return;
			}

			// the equation is complicated because OsciDataStore.LogicalSampleRate and displayData.SampleRate
			// must remain independent (rounding errors would cause problems otherwise)
			double pointsPerScreenWidth = osciDataStore.DisplayData.Size / (double)displayData.ScreenWidth;
			// Chooses a time per division at which one data point falls on one pixel.
			Zoom(osciDataStore.DisplayData.TimeLength / pointsPerScreenWidth / displayData.HorizontalDivisions);
		}

		public void ZoomViewAll() {
			if (osciDataStore == null) {
				return;
			}

			zoomStep = -1;
			displayData.SuspendEvents();
			// The extra 5% leaves a margin so the record does not touch the screen edges.
			displayData.TimePerDivision = osciDataStore.DisplayData.TimeLength * 1.05 / displayData.HorizontalDivisions;
			displayData.CurrentTime = osciDataStore.DisplayData.TimeLength / 2.0;
			displayData.ResumeEvents(true);
		}

		public void Zoom(double timePerDivision) {
			if (osciDataStore == null) {
				return;
			}

			// An explicit value leaves the ladder, so the next step search starts from the nearest
			// rung.
			zoomStep = -1;
			displayData.TimePerDivision = timePerDivision;
		}

		public void ZoomAt(int graphHorzPosition, bool zoomIn) {
			if (osciDataStore == null) {
				return;
			}

			// Keeps the time under the given pixel fixed: it is read before zooming and the view
			// centre is shifted by how far that pixel's time moved.
			if (zoomStep == -1 || (zoomIn && zoomStep > 0) || (!zoomIn && zoomStep < zoomSteps.Length-1)) {
				displayData.SuspendEvents();
				double timeFromViewMiddle = displayData.PointToTime(graphHorzPosition);
				Zoom(zoomIn);
				double adjustedTime = timeFromViewMiddle + 
					(displayData.CurrentTime - displayData.PointToTime(graphHorzPosition));
				displayData.CurrentTime = osciDataStore.DisplayData.EnsureValidTime(adjustedTime);
				displayData.ResumeEvents(true);
			}
		}

		/// <summary>
		/// Zooms in one step if zooming is enabled.
		/// </summary>
		public void ZoomIn() {
			Zoom(true);
		}

		/// <summary>
		/// Zooms out one step if zooming is enabled.
		/// </summary>
		public void ZoomOut() {
			Zoom(false);
		}

		private void Zoom(bool zoomIn) {
			if (osciDataStore == null) {
				return;
			}

			if (zoomStep == -1 || (zoomIn && zoomStep > 0) || (!zoomIn && zoomStep < zoomSteps.Length-1)) {
				int oldZoomStep = zoomStep;
				if (zoomStep == -1) {
					// Finds the first rung above the current value; zoom in takes the rung below
					// it, zoom out that rung. If none is larger the loop leaves zoomStep at the
					// last rung.
					for (int i=0; i<zoomSteps.Length; i++) {
						zoomStep = zoomSteps.Length - 1;
						if (zoomSteps[i] > displayData.TimePerDivision) {
							if (zoomIn) {
								zoomStep = Math.Max(0, i-1);
							}
							else {
								zoomStep = Math.Min(zoomSteps.Length-1, i);
							}
							break;
						}
					}
				}
				else {
					if (zoomIn) {
						zoomStep = Math.Max(0, zoomStep-1);
					}
					else {
						zoomStep = Math.Min(zoomSteps.Length-1, zoomStep+1);
					}
				}
				// Nothing is set when the step is clamped at either end of the ladder.
				if (zoomStep != oldZoomStep) {
					displayData.TimePerDivision = zoomSteps[zoomStep];
				}
			}
		}

		/// <summary>
		/// Calculates a voltage per division so that the signal is from 1/3 to 2/3 of the
		/// screen height.
		/// </summary>
		public void PerformVerticalAutoscaling() {
			if (osciDataStore == null) {
				return;
			}

			// determine how many volts need to be displayed
			double voltsToDisplay = 2*Math.Max(Math.Abs(osciDataStore.DisplayData.GetMinimumVoltage()), Math.Abs(osciDataStore.DisplayData.GetMaximumVoltage()));
			// A signal far from zero has a tiny span relative to its magnitude here; then the
			// peak-to-peak span is used instead.
			if (voltsToDisplay < osciDataStore.DisplayData.PeakToPeak*0.1) {
				voltsToDisplay = osciDataStore.DisplayData.PeakToPeak;
			}
			// Keeps the trigger level on screen as well as the signal.
			if (!double.IsNaN(osciDataStore.DisplayData.TriggerLevel)) {
				voltsToDisplay = Math.Max(voltsToDisplay, 2*Math.Abs(osciDataStore.DisplayData.TriggerLevel));
			}

			// calculate the volts per division - 1,2,5,10... (doesn't make sense to use base 3)
			double voltsPerDivision = voltsToDisplay/(double)displayData.VerticalDivisions;
			// Rounds up to the next 1, 2, 5 or 10 times a power of ten; e.g. 0.34 V gives power
			// 0.1, normalized 3.4, which becomes 5, so 0.5 V.
			double powerOf10 = Math.Pow(10, Math.Floor(Math.Log10(voltsPerDivision)));
			double normalized = voltsPerDivision / powerOf10;
			if (normalized > 5) {
				normalized = 10;
			}
			else if (normalized > 2) {
				normalized = 5;
			}
			else if (normalized > 1) {
				normalized = 2;
			}
			displayData.SuspendEvents();
			displayData.VoltagePerDivision = normalized*powerOf10;
			// this must come after voltagePerDivision to prevent recalculating voltage per division
			uint newNumberOfVerticalDivisions = (uint)Math.Ceiling(voltsToDisplay / displayData.VoltagePerDivision);
			// Division count only shrinks, by at least two, and is kept even so zero stays on the
			// centre line.
			if (displayData.VerticalDivisions-newNumberOfVerticalDivisions >= 2) {
				displayData.VerticalDivisions = newNumberOfVerticalDivisions + newNumberOfVerticalDivisions%2;
			}
			displayData.ResumeEvents(true);
		}
	}
}
