#region using directives

using System;
using System.Drawing;		  
using System.Windows.Forms; 

#endregion

namespace PrireLin.Components.GUI.NativeControls.Classes
{
    /// <summary>
    /// Holds a BackBuffer graphics object which gets updated with the real dast from backbuffer
    /// it holds the backbuffer beaucse constantly creating a new device context is really slow
    /// only use this for updateing sizes and such, dont insert this object in the real drawing procedure
    /// since this object will be cleared.
    /// </summary>
    public class MeasurementGrahics : IDisposable
    {
        /// <summary>
        /// Created lazily on first use and shared by every caller.
        /// </summary>
        private static MeasurementGrahics _measurementGrahics;
        public static Graphics Graphics
        {
            get
            {
                // Not locked, so it assumes it is only used from the UI thread.
                if (_measurementGrahics==null)
                    _measurementGrahics=new MeasurementGrahics();

                return _measurementGrahics.graphics;
            }
        }
        private Graphics graphics=null;
        private IntPtr hDC=IntPtr.Zero;
        private MeasurementGrahics()
        {
            // A memory DC compatible with the screen, used only for measuring text and sizes and
            // never for drawing on screen.
            this.hDC=System.Win32API.GDI.CreateCompatibleDC(IntPtr.Zero);
            this.graphics=Graphics.FromHdc(this.hDC); // FromHdc: Mono's FromHdcInternal only takes over the X display and returns no Graphics
        }
        /// <summary>
        /// The Graphics is released before the DC it was created from.
        /// </summary>
        public void Dispose()
        {
            if (this.graphics!=null) {
                this.graphics.Dispose();
                this.graphics=null;
            }
            if (this.hDC!=IntPtr.Zero) {
                System.Win32API.GDI.DeleteDC(this.hDC);
                this.hDC=IntPtr.Zero;
            }
        }
    }
}
