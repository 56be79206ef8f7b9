using System;
using System.Windows.Forms;
using com.Lorvabex.DataLogViewer.Resources;

namespace com.Lorvabex.DataLogViewer.SwfUI.Dialogs
{
    /// <summary>
    /// Asks for the shortest sub-log, in seconds, that stays visible; the caller hides the
    /// shorter ones and shows the longer ones again.
    /// </summary>
    public partial class SubLogFilterDialog : Form
    {
        public SubLogFilterDialog()
        {
            InitializeComponent();
            Text = Strings.FilterSublogs;
        }

        /// <summary>
        /// The filter in seconds. A value beyond the box's range is held at its nearest end.
        /// </summary>
        public double SecondsFilter
        {
            get { return (double)m_secondsUpDown.Value; }
            set
            {
                decimal seconds = (decimal)value;
                m_secondsUpDown.Value = Math.Max(m_secondsUpDown.Minimum, Math.Min(m_secondsUpDown.Maximum, seconds));
            }
        }
    }
}
