/// <summary>
/// Функция без параметров, которую меню и диалоги привязывают к кнопкам (см. BindDelegate).
/// </summary>
public delegate void AttachFunctionHandler();
