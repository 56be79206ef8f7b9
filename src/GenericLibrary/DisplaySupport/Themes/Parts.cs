/*
 * Part numbers for themed controls, grouped by control kind; the values are explicit and can skip
 * numbers (TabParts goes 1, 9, 10).
 */
namespace com.Lorvabex.GenericLibrary.DisplaySupport.Themes
{
	 public enum ButtonParts
	{
		PushButton = 1,
		RadioButton = 2,
		CheckBox = 3
	};

	public enum ProgressBarParts
	{
		Bar = 1,
		Chunk = 3
	};

	/// <summary>
	/// Unlike the other part enums, this one is internal, so it can be used only inside this
	/// assembly.
	/// </summary>
	internal enum TabParts
	{	
		Tab = 1,
		Pane = 9,
		Body = 10
	};

	public enum ColumnHeaderParts
	{
		HeaderItem = 1,
		RowHeaderItem = 15
	};

	public enum UpDownParts
	{	
		Up = 1,
		Down = 2,
		UpHorz = 3, 
		DownHorz = 4
	};

	public enum TextBoxParts
	{
		EditText = 1
	};

	public enum ComboBoxParts
	{
		DropDownButton = 1
	};

	public enum ListViewParts
	{
		ListItem = 1
	};
}
