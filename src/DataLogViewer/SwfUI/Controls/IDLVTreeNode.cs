/*
 * Internal contract for tree node types that expose a Dispose method.
 */
using System.Windows.Forms;

namespace com.Lorvabex.DataLogViewer.SwfUI.Controls
{
    interface IDLVTreeNode
    {
        void Dispose();
    }
}
