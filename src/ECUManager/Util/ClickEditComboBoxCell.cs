/*
 * A grid combo box cell that starts editing as soon as it is clicked.
 */
using System.Windows.Forms;

namespace com.Lorvabex.ECUManager.Util
{
    class ClickEditComboBoxCell : DataGridViewComboBoxCell
    {
        protected override void OnEnter(int rowIndex, bool throughMouseClick)
        {
            if (throughMouseClick)
            {
                // F2 begins editing in the grid's default edit modes, so the dropdown needs no
                // second click.
                SendKeys.Send("{F2}");
            }

            base.OnEnter(rowIndex, throughMouseClick);
        }
    }
}
