/// <summary>
/// Данные диалога подтверждения: показать или скрыть, и функции для кнопок "Да" и "Нет".
/// </summary>
public struct MSGdialog
{
	/// <summary>
	/// A struct, so assigning it copies the flag and both handler references.
	/// </summary>
	public bool state;
	public AttachFunctionHandler functionDeleteObjectYes;
	public AttachFunctionHandler functionDeleteObjectNo;
}
