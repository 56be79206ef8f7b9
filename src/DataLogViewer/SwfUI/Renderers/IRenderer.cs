/*
 * Declares a renderer whose Paint method matches a WinForms paint handler, plus an explicit
 * Dispose.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace com.Lorvabex.DataLogViewer.SwfUI.Renderers
{
    public interface IRenderer
    {
        void Paint(Object sender, PaintEventArgs e);
        void Dispose();
    }
}
