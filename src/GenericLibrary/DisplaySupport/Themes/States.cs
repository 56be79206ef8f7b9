/*
 * Drawing states for each kind of themed control, numbered from 1. Normal is always 1 and Hot is
 * always 2, and Disabled is 4 wherever it appears. Value 3, however, means Pressed for some
 * controls and Selected for others, so a number cannot be moved from one enum to another without
 * checking its meaning.
 */
namespace com.Lorvabex.GenericLibrary.DisplaySupport.Themes
{
	public enum PushButtonStates
	{
		Normal = 1,
		Hot = 2,
		Pressed = 3,
		Disabled = 4,
		Default = 5
	};

    public enum ComboBoxStates
    {
	    Normal = 1,
	    Hot = 2,
	    Pressed = 3,
	    Disabled = 4
	};

	public enum TabStates
	{
		Normal = 1,
		Hot = 2,
		Pressed = 3,
		Disabled = 4,
		Default = 5
	};

	public enum UpDownStates
	{
		Normal = 1,
		Hot = 2,
		Pressed = 3,
		Disabled = 4
	};

	public enum TextBoxStates
	{
		Normal = 1,
		Hot = 2,
		Selected = 3,
		Disabled = 4,
		Focused = 5,
		ReadOnly = 6
	};
    
	public enum ListViewStates
	{
		Normal = 1,
		Hot = 2,
		Selected = 3,
		Disabled = 4,
		SelectedNotFocus = 5
	};

	public enum ColumnHeaderStates
	{
		Normal = 1,
		Hot = 2,
		Pressed = 3
	};

}
