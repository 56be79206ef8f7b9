/*
 * Fills the heading and message labels, sizes a bubble around them and passes that size to the
 * base bubble shaping; both labels move down 20 pixels when the arrow is on the top edge.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace com.Lorvabex.GenericLibrary.Controls
{
    public partial class MessageToolTip : ToolTip
    {
        public void SetMessage(String heading, String msg, Control control, Point point)
        {
            headingLabel.Text = heading;
            msgLabel.Text = msg;
            // The wider label plus the heading's left offset on each side, e.g. widths 100 and 200
            // with Left 10 give 220.
            int width = Math.Max(msgLabel.Width, headingLabel.Width);
            width += 2 * headingLabel.Left;
            int height = 47 + msgLabel.Height + headingLabel.Height;
            SetSpeechBubble(width, height, control, point);
        }

        public MessageToolTip()
        {
            InitializeComponent();
            SetSpeechBubble(Width - 1, Height - 1, null, Point.Empty);
        }

        protected override void OnBubbleInvertedChanged(EventArgs args)
        {
            if (IsBubbleInverted)
            {
                headingLabel.Top = 30;
                msgLabel.Top = 50;
            }
            else
            {
                headingLabel.Top = 10;
                msgLabel.Top = 30;
            }
        }
    }
}
