/*
 * Plays an APNG frame by frame by driving a WinForms Timer. The consumer reads AnimationIndex when
 * ImageChanged fires and redraws that frame. Setting Animation restarts at frame 0, while changing
 * speed or enabling restarts at the current frame; each restart also resets the loop counter and
 * cancels any pending fade-out. Each tick advances animationIndex, handles wrap-around, the loop
 * limit and fade-out stops, then re-arms the timer with the new frame's delay. The timer runs only
 * while enabled is true and an image is set.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls {
	public class APNGAnimation: IDisposable {
		public const float AnimationSpeedDefault = 1.0f;

		public enum APNGFrame{
			First = 0,
			Last = 1,
		}

		public APNGAnimation() {
			this.enabled = false;
			this.animationTimer = new Timer();
			this.animationTimer.Enabled = false;
			this.animationTimer.Tick += new EventHandler(this.AnimationTimer_Tick);
		}

		public event EventHandler ImageChanged;

		[Category("Appearance")]
		[DefaultValue(null)]
		public APNG Animation {
			get {
				return this.apngImage;
			}
			set {
				// Only a different instance triggers a restart, and the restart happens even while
				// disabled, so ImageChanged still fires.
				if(value!=this.apngImage){
					this.apngImage = value;
					this.StartAnimation();
				}
			}
		}

		[DefaultValue(APNGAnimation.AnimationSpeedDefault)]
		public float AnimationSpeed {
			get {
				return this.animationSpeed;
			}
			set {
				// The factor must lie between 0.01 and 100; anything outside throws before any
				// state changes.
				if(value<0.01 || value>100)
					throw new ArgumentException("Speed factor has to be between 0.01 nd 100!", "Speed");
				if(value!=this.animationSpeed) {
					this.animationSpeed=value;
					// Restarting at the current frame recomputes the interval for the new speed
					// without jumping back to frame 0.
					this.StartAnimation(this.animationIndex);
				}
			}
		}

		/// <summary>
		/// A negative value means the image's own LoopCount is used. The value only takes effect at
		/// the next StartAnimation, not on the animation already running.
		/// </summary>
		public int LoopCount {
			get {
				return this.loopCountOverride;
			}
			set {
				this.loopCountOverride = value;
			}
		}

		public int AnimationIndex {
			get {
				return this.animationIndex;
			}
		}

		public bool Enabled {
			get {
				return this.enabled;
			}
			set {
				if(value != this.enabled) {
					// Disabling stops the timer and raises ImageChanged. Enabling resumes from the
					// current frame but resets loopIndex and fadeOutIndex.
					if(this.enabled) {
						this.animationTimer.Stop();
						this.OnImageChanged(EventArgs.Empty);
					}
					this.enabled = value;
					if(this.enabled) {
						this.StartAnimation(this.animationIndex);
					}
				}
			}
		}

		protected virtual void OnImageChanged(EventArgs e) {
			if(this.ImageChanged!=null)
				this.ImageChanged(this, e);
		}

		public void Reset() {
			this.Reset(APNGFrame.First);
		}

		public void Reset(APNGFrame resetTo) {
			if(resetTo == APNGFrame.First) {
				this.Reset(0);
			}else if(resetTo == APNGFrame.Last) {
				this.Reset(this.apngImage.Count-1);
			}
		}

		public void Reset(int frameIndex) {
			if(frameIndex<0 || frameIndex>=this.apngImage.Count)
				throw new ArgumentOutOfRangeException("frameIndex");
			this.StartAnimation(frameIndex);
		}

		public void FadeOut() {
			this.FadeOut(APNGFrame.Last);
		}

		public void FadeOut(APNGFrame fadeOutTo) {
			if(fadeOutTo == APNGFrame.First) {
				this.FadeOut(0);
			}else if(fadeOutTo == APNGFrame.Last) {
				this.FadeOut(this.apngImage.Count-1);
			}
		}

		public void FadeOut(int frameIndex) {
			if(frameIndex<0 || frameIndex>=this.apngImage.Count)
				throw new ArgumentOutOfRangeException("frameIndex");
			// The target is only recorded while running. Because the tick compares after
			// incrementing, a target equal to the current frame is reached only after a full pass;
			// frame 0 is caught by the wrap branch instead.
			if(this.Enabled) {
				this.fadeOutIndex = frameIndex;
			}
		}

		private void StartAnimation() {
			this.StartAnimation(0);
		}

		private void StartAnimation(int animationIndex){
			this.animationTimer.Stop();
			if(this.apngImage != null){
				this.loopCount = this.apngImage.LoopCount;
				
				// An override of 0 or more wins over the image's value. A resulting loopCount of 0
				// or less means endless looping, because the tick only counts loops when loopCount
				// is positive.
				if(this.loopCountOverride>=0)
					this.loopCount = this.loopCountOverride;
				
				this.fadeOutIndex = -1;
				this.loopIndex = 0;
				this.animationIndex = animationIndex;
			}
			this.OnImageChanged(EventArgs.Empty);
			if(this.apngImage != null && this.enabled) {
				// The interval is the frame delay divided by the speed, floored at 1 ms. For
				// example, a delay of 100 at speed 2 gives 50 ms, and at speed 0.5 gives 200 ms.
				this.animationTimer.Interval = Math.Max(1,(int)(this.apngImage[this.animationIndex].FrameDelay / this.animationSpeed));
				this.animationTimer.Start();
			}
		}

		private void AnimationTimer_Tick(object sender, EventArgs e) {
			this.animationIndex ++;
			// The timer is stopped so it can be re-armed with the next frame's own interval.
			this.animationTimer.Stop();
			if(this.animationIndex == this.fadeOutIndex){
				this.enabled = false;
			}else if(this.animationIndex == this.apngImage.Count){
				if(this.loopCount>0) {
					this.loopIndex ++;
				}
				if(this.loopCount>0 && this.loopIndex >= this.loopCount) {
					this.animationIndex = this.animationIndex - 1;
					this.enabled = false;
				}else{
					this.animationIndex = 0;
					if(this.fadeOutIndex == 0)
						this.enabled = false;
				}
			}
			if(this.enabled) {
				this.animationTimer.Interval = Math.Max(1,(int)(this.apngImage[this.animationIndex].FrameDelay / this.animationSpeed));
				this.animationTimer.Start();
			}
			// This is raised on every tick, including the one that stops playback, so the final
			// frame is still shown.
			this.OnImageChanged(EventArgs.Empty);
		}

		public void Dispose() {
			this.animationTimer.Dispose();
		}

		float animationSpeed = APNGAnimation.AnimationSpeedDefault;
		int loopCount = -1;
		int loopCountOverride = -1;
		/// <summary>
		/// -1 means no fade-out target is pending.
		/// </summary>
		int fadeOutIndex = -1;
		APNG apngImage;
		Timer animationTimer;
		int animationIndex;
		int loopIndex;
		bool enabled;
	}
}
