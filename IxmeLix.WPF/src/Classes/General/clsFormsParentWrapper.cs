/*
 * Exposes a Win32 window handle through the WinForms IWin32Window interface, so a WPF window can
 * be used wherever WinForms expects an owner window. The handle can be passed in directly, taken
 * from a WPF Window, or found by walking up the visual tree from an element to the first Window.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using IxmeLix5;

namespace IxmeLix.WPF.Classes.General
{
    public class clsFormsParentWrapper : System.Windows.Forms.IWin32Window
    {
        private IntPtr m_Hwnd;

        /// <summary>
        /// Returns startObject itself if it already matches the type. Otherwise it returns the
        /// nearest matching visual ancestor, or null when the root is reached.
        /// </summary>
        private static DependencyObject GetParentDependencyObjectFromVisualTree(DependencyObject startObject, Type type)
        {
            DependencyObject ret = startObject;

            while (ret != null)
            {
                if (type.IsInstanceOfType(ret))
                {
                    break;
                }

                ret = VisualTreeHelper.GetParent(ret);
            }

            return ret;
        }

        public static Window GetParentWindow(DependencyObject startObject)
        {
            return GetParentDependencyObjectFromVisualTree(startObject, typeof(Window)) as Window;
        }

        public clsFormsParentWrapper(IntPtr handle)
        {
            m_Hwnd = handle;
        }

        public clsFormsParentWrapper(Window window)
        {
            m_Hwnd = new WindowInteropHelper(window).Handle;
        }

        public clsFormsParentWrapper(DependencyObject depobj)
        {
            // If no Window encloses depobj, m_Hwnd keeps its default of IntPtr.Zero.
            var window = GetParentWindow(depobj);
            if (window != null)
            {
                m_Hwnd = new WindowInteropHelper(window).Handle;
            }
        }

        public IntPtr Handle
        {
            get { return m_Hwnd; }
        }
    }
}
