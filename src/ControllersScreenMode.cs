/// <summary>
/// Режим ввода, который Controllers рассылает всем через OnChangeInput.
/// </summary>
public enum ControllersScreenMode
{
	/// <summary>
	/// None is the first member, so it is the default value.
	/// </summary>
	None,
	Auto,
	MouseCursorAndKeyBoard,
	OneTouch,
	MultiTouch
}
