/*
 * Presents a control as an IWin32Window. When called from another thread, Handle is read on the
 * control's own thread, and it is IntPtr.Zero if the handle has not been created yet.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace com.Lorvabex.GenericLibrary.Tools
{
    public class WindowWrapper : IWin32Window
    {
        private Control m_control;

        public WindowWrapper(Control control)
        {
            m_control = control;
        }

        public IntPtr Handle
        {
            get { return GetHandle(); }
        }

        private IntPtr GetHandle()
        {
            if (m_control.InvokeRequired && m_control.IsHandleCreated)
            {
                // Read the handle on the control's own thread
                PropertyInfo property = m_control.GetType().GetProperty("Handle");
                MethodInfo getter = property.GetGetMethod();
                // Binds a delegate to the control's Handle getter by name; Invoke runs it on the
                // control's thread and returns the boxed IntPtr.
                Delegate getHandle = Delegate.CreateDelegate(typeof(GetHandleDel), m_control, getter.Name, true);
                return (IntPtr)m_control.Invoke(getHandle, null);
            }
            // Checking first avoids reading Handle, which would force the handle to be created.
            if (m_control.IsHandleCreated)
            {
                return m_control.Handle;
            }
            return IntPtr.Zero;
        }

        private delegate IntPtr GetHandleDel();
    }
}
