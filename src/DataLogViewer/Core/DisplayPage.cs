/*
 * A tab page that records whether its Text has ever been assigned through the overridden setter,
 * and carries a settable keystroke interceptor that subclasses can also reach through the
 * protected field.
 */
using System.Windows.Forms;
using com.Lorvabex.GenericLibrary.Tools;


namespace com.Lorvabex.DataLogViewer.Core
{
	public class DisplayPage : TabPage
	{
		protected KeystrokeInterceptor m_keyInterceptor;
		protected bool m_hasBeenNamed;

		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
				m_hasBeenNamed = true;
			}
		}	
		
		public bool HasBeenNamed
		{
			get
			{
				return m_hasBeenNamed;
			}
		}

		public KeystrokeInterceptor KeystrokeInterceptor
		{
			get
			{
				return m_keyInterceptor;
			}
			set
			{
				m_keyInterceptor = value;
			}
		}
	}
}
