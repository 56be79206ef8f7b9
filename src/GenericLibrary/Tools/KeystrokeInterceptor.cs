/*
 * Watches keyboard messages for the whole application through a message filter, added on
 * construction and removed on dispose. It tracks Shift, Control and Alt itself and turns each
 * key-down into a Keys value with those modifier flags added. It offers that value to KeyEvent
 * handlers on the control's thread, and if one marks it handled, the message is swallowed. Alt
 * changes are reported separately through AltDownChanged. Setting Intercepting to false stops key
 * reporting and clears Shift and Control, but Alt release is still tracked.
 */
using System;
using System.Windows.Forms;
using com.Lorvabex.GenericLibrary.Events;

namespace com.Lorvabex.GenericLibrary.Tools
{
    public class KeystrokeInterceptor : Control, IMessageFilter
    {
        public bool Intercepting { set { m_enabled = value; if (!m_enabled) { m_control = m_shift = false; } } }

        public event KeystrokeEventHandler KeyEvent;

        public event EventHandler AltDownChanged;
        public bool AltDown
        {
            get
            {
                return m_alt;
            }
        }
        private void OnAltChanged()
        {
            if (AltDownChanged != null)
            {
                if (InvokeRequired)
                {
                    if (m_altChangedInvoker == null)
                    {
                        m_altChangedInvoker = new MethodInvoker(OnAltChanged);

                    }
                    // Asynchronous: the filter does not wait for AltDownChanged handlers.
                    BeginInvoke(m_altChangedInvoker);
                }
                else
                {
                    AltDownChanged(this, EventArgs.Empty);
                }

            }
        }

        private void OnKeyEvent(object sender, KeystrokeEventArgs args)
        {
            if (KeyEvent != null)
            {
                if (InvokeRequired)
                {
                    if (m_keyEventInvoker == null)
                    {
                        m_keyEventInvoker = new KeystrokeEventHandler(OnKeyEvent);
                    }
                    // Invoke is synchronous, so Handled, read by PreFilterMessage after this
                    // returns, holds the handlers' answer.
                    Invoke(m_keyEventInvoker,
                              new object[] { sender, args });
                }
                else
                {
                    // Handlers run one at a time so the first to set Handled keeps the rest from
                    // seeing the key.
                    foreach (Delegate handler in KeyEvent.GetInvocationList())
                    {
                        handler.Method.Invoke(handler.Target, new object[] { sender, args });
                        if (args.Handled) break;
                    }
                }
            }
        }

        /// <summary>
        /// Returning true removes the message before dispatch; only a handled key-down or a handled
        /// Pause key-up returns true.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            const int WM_SYSKEYDOWN = 0x0104;
            const int WM_KEYDOWN = 0x0100;
            const int WM_KEYUP = 0x0101;
            const int WM_SYSKEYUP = 0x0105;

            int keyMessage = m.Msg;
            if (keyMessage == WM_SYSKEYUP)
            {
//              ALT causes a number of messages and other characters confuse this.
//              This is the only one I can catch without causing trouble I hope!
                Keys k= (Keys)(int)m.WParam;
				// This runs before the enabled check, so Alt state is cleared even while
				// interception is off; the message always passes on.
				if (k == Keys.Menu)
				{
					if (m_alt)
					{
						m_shift = m_control = false;
						m_alt = false;
						OnAltChanged();
					}
					return false;
				}
            }
            if (!m_enabled)
            {
                return false;
            }

            if (keyMessage == WM_KEYDOWN || keyMessage == WM_SYSKEYDOWN)
            {
                Keys k= (Keys)(int)m.WParam;
                // Any WM_SYSKEYDOWN except F6 and F7 counts as Alt down; a plain WM_KEYDOWN clears
                // it.
                bool newAltDown = ((keyMessage == WM_SYSKEYDOWN) &&
                      (k != Keys.F6 && k != Keys.F7));
                if (newAltDown != m_alt)
                {
                    m_alt = newAltDown;
                    OnAltChanged();
                }
                // With Alt down, only arrow keys are reported; other Alt combinations pass through
                // untouched.
                if (m_alt && (k != Keys.Left && k != Keys.Right && k!=Keys.Up && k!=Keys.Down))
                    return false;

                if (k == Keys.ShiftKey) { m_shift = true; }
                else if (k == Keys.ControlKey) { m_control = true; }
                else if (k == Keys.Menu) { k = Keys.Alt; }
                // Example: with Control held, a key-down of S reports Keys.S | Keys.Control, and
                // the Control key-down itself reports ControlKey | Control.
                if (m_shift) { k |= Keys.Shift; }
                if (m_control) { k |= Keys.Control; }
                if (m_alt) { k |= Keys.Alt; }
                KeystrokeEventArgs dke = new KeystrokeEventArgs(k);
                if (KeyEvent != null)
                {
                    OnKeyEvent(this, dke);
                }
                return dke.Handled;
            }
            else if (keyMessage == WM_KEYUP)
            {
                Keys k= (Keys)(int)m.WParam ;
                if (k == Keys.ShiftKey) { m_shift = false; }
                else if (k == Keys.ControlKey) { m_control = false; }
                //To catch things like "Pause" which is only sent via a KeyUp message
                //we need to do a forced Keydown / Keyup event
                else if (k == Keys.Pause)
                {
                    KeystrokeEventArgs dke = new KeystrokeEventArgs(k);
                    if (KeyEvent != null)
                    {
                        OnKeyEvent(this, dke);
                    }
                    return dke.Handled;
                }
                else if (k == Keys.Menu)
                {
                    // Same Alt release as the WM_SYSKEYUP case above, but reached only while
                    // enabled.
                    if (m_alt)
                    {
                        m_shift = m_control = false;
                        m_alt = false;
                        OnAltChanged();
                    }
                    return false;
                }

                return false;
            }
            return false;
        }

        private bool m_enabled;
        private bool m_shift, m_control, m_alt;
        private MethodInvoker m_altChangedInvoker;
        private KeystrokeEventHandler m_keyEventInvoker;

        public KeystrokeInterceptor()
        {
            m_enabled = true;
            Application.AddMessageFilter(this);
        }

        /// <summary>
        /// Unregisters the filter; otherwise the application keeps calling PreFilterMessage on a
        /// disposed control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Application.RemoveMessageFilter(this);
            }
            base.Dispose(disposing);
        }
    }
}
