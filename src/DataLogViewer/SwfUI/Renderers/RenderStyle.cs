using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace com.Lorvabex.DataLogViewer.SwfUI.Renderers
{
    /// <summary>
    /// Enumeration of the destinations we can render trace data to.
    /// </summary>
    public enum RenderStyle
    {
        /// <summary>Render as if the output device was a paper device.</summary>
        Paper,
        Hardcopy = Paper,
        Print = Paper,
        /// <summary>Render as if the output device was the screen.</summary>
        Screen,
        /// <summary>Render as if the output device was to a file (for example as an image).</summary>
        File
    }
}
