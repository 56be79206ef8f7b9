/*
 * A user control holding one tab's text, color, image and visibility, each of which raises
 * PropertyChanged only when its value actually changes. SetParent links the item to a MenuBar and
 * records its index there; until then SelectMenu, PinMenu and UnpinMenu do nothing and MenuPinned
 * is false.
 */
using System.ComponentModel;
using System.Drawing;

namespace com.Lorvabex.GenericLibrary.Controls
{
    public class MenuBarItem : System.Windows.Forms.UserControl
    {
        public MenuBarItem()
        {
        }

        private Color m_tabColor = Color.Red;
        private string m_tabText = string.Empty;
        private Image m_image;
        protected MenuBar m_parent;
        /// <summary>
        /// Stays -1 until SetParent assigns the item's position in its MenuBar.
        /// </summary>
        private int m_index = -1;
        private bool m_tabVisible = true;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The change is reported under the name "Visibility", not "TabVisible", so listeners must
        /// match that string.
        /// </summary>
        public bool TabVisible
        {
            get { return m_tabVisible; }
            set
            {
                if (m_tabVisible != value)
                {
                    m_tabVisible = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(
                        "Visibility"));
                }
            }
        }
        public Color TabColor
        {
            get
            {
                return m_tabColor;
            }
            set
            {
                // Equal values raise no event; Image is compared by reference, so a different
                // Image object always raises one.
                if (m_tabColor != value)
                {
                    m_tabColor = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(
                        "TabColor"));
                }
            }
        }
        public string TabText
        {
            get { return m_tabText; }
            set
            {
                if (m_tabText != value)
                {
                    m_tabText = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("TabText"));
                }
            }
        }
        public Image Image
        {
            get
            {
                return m_image;
            }
            set
            {
                if (m_image != value)
                {
                    m_image = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Image"));
                }
            }
        }
     

        /// <summary>
        /// Both values are used later: the parent for pinning, and the index for SelectMenu.
        /// </summary>
        internal void SetParent(MenuBar parent, int index)
        {
            m_parent = parent;
            m_index = index;
        }

        /// <summary>
        /// The null check covers an item with no subscribers.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, args);
            }
        }

        /// <summary>
        /// Asks the parent to switch to the menu at this item's stored index.
        /// </summary>
        public void SelectMenu()
        {
            if (m_parent != null)
            {
                m_parent.SetMenu(m_index);
            }
        }
        public bool MenuPinned
        {
            get
            {
                return m_parent != null && m_parent.Pinned;
            }
        }
        /// <summary>
        /// Select gives this control focus before the parent is pinned.
        /// </summary>
        public void PinMenu()
        {
            if (m_parent != null)
            {
                Select();
                m_parent.Pinned = true;
            }
        }
        /// <summary>
        /// Clears the parent's pinned state; with no parent nothing happens.
        /// </summary>
        public void UnpinMenu()
        {
            if (m_parent != null)
            {
                m_parent.Pinned = false;
            }
        }
    }
}
