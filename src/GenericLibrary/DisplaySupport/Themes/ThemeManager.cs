using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace com.Lorvabex.GenericLibrary.DisplaySupport.Themes
{
	/// <summary>
	/// Draws themed parts through VisualStyleRenderer. Where visual styles are off nothing is
	/// drawn and false is returned, so callers draw the classic look themselves.
	/// </summary>
	public static class ThemeManager
	{
		private const string TextBoxClass = "EDIT";

		public static bool VisualStylesEnabled
		{
			get { return Application.RenderWithVisualStyles; }
		}

		/// <summary>
		/// Draws the text-box frame for bounds, painting only inside clip.
		/// </summary>
		public static bool DrawTextBox(Graphics g, Rectangle bounds, Rectangle clip, TextBoxStates state)
		{
			if (!VisualStylesEnabled)
			{
				return false;
			}
			VisualStyleElement element = VisualStyleElement.CreateElement(TextBoxClass, (int)TextBoxParts.EditText, (int)state);
			if (!VisualStyleRenderer.IsElementDefined(element))
			{
				return false;
			}
			VisualStyleRenderer renderer = new VisualStyleRenderer(element);
			renderer.DrawBackground(g, bounds, clip);
			return true;
		}
	}
}
