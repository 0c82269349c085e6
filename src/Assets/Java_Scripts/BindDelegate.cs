using System;

/// <summary>
/// Holds a multicast AttachFunctionHandler whose entries are matched by method name only, so two
/// targets sharing a method name count as the same function.
/// </summary>
public class BindDelegate {

	private AttachFunctionHandler _anyFunction;

	/// <summary>
	/// Leaves at most this one function registered.
	/// </summary>
	public void TryRemoveAllAndAddOneFunction(AttachFunctionHandler function)
	{
		RemoveAllFunction();
		TryAddFunction(function);
	}
	
	/// <summary>
	/// Works as a toggle: adds the function if no entry has its method name, otherwise removes
	/// every entry with that name.
	/// </summary>
	public void TryAddOrRemoveFunction(AttachFunctionHandler function)
	{
		if(_anyFunction==null)
		{
			_anyFunction += function;
		}else{
			foreach(Delegate del in _anyFunction.GetInvocationList())
			{	//если такой делегат уже есть, то выходим. Функция этого класса уже в списке
				if (del.Method.Name.Equals(function.Method.Name))
				{
					TryRemoveFunction (function);
					return;
				}
			}
			_anyFunction += function;
		}
	}
	
	
	public void TryAddFunction(AttachFunctionHandler function)
	{
		if(_anyFunction==null)
		{
			_anyFunction += function;
		}else{
			foreach(Delegate del in _anyFunction.GetInvocationList())
			{	//если такой делегат уже есть, то выходим. Функция этого класса уже в списке
				if (del.Method.Name.Equals(function.Method.Name))
				{
					return;
				}
			}
			_anyFunction += function;
		}
		return;
	}
	/// <summary>
	/// Выполняем функцию внутри делегата.
	/// </summary>
	public void TryRunDelegate()
	{
		if(_anyFunction==null){
			return;
		}

		_anyFunction();
	}
	/// <summary>
	/// Выполняем только последнюю функцию с конца.
	/// </summary>
	public void TryRunOnlyLastFunction()
	{
		if(_anyFunction==null){
			return;
		}
		
		// A non-null delegate always has at least one entry, so index is 0 or more here.
		int index = _anyFunction.GetInvocationList().Length-1;
		if(index>=0)
		{
			Delegate[] delegateArray = _anyFunction.GetInvocationList();

			(delegateArray[index] as AttachFunctionHandler)();
		}
	}

	public void RemoveAllFunction()
	{
		_anyFunction = null;
	}
	
	public void TryRemoveFunction(AttachFunctionHandler function)
	{
		if(_anyFunction==null){
			return;
		}

		// The list is copied before clearing and then rebuilt from every entry whose method name
		// differs, so all entries sharing the name go, not just one.
		Delegate[] delegateArray = _anyFunction.GetInvocationList();
		_anyFunction = null;

		foreach(Delegate del in delegateArray)
		{
			if (!del.Method.Name.Equals(function.Method.Name))
			{
				_anyFunction += (del as AttachFunctionHandler);
			}
		}
	}
	
	public int GetCountFunctions()
	{
		if(_anyFunction==null)
		{
			return 0;
		}
		return _anyFunction.GetInvocationList().Length;
	}
	/// <summary>
	/// Удалить последнюю функцию из списка.
	/// </summary>
	public void TryRemoveLastFunction()
	{
		if(_anyFunction==null){
			return;
		}
		int index = GetCountFunctions() - 1;
		if(index>=0)
		{
			// Removal is by name, so earlier entries with the same method name as the last one are
			// removed as well.
			TryRemoveFunction(_anyFunction.GetInvocationList()[index] as AttachFunctionHandler);
		}
	}
	/// <summary>
	/// Получить последнее имя функции из всего конгломерата функций. Нумерация начинается с нуля, поэтому отнимается 1. См GetCountFunctions()
	/// </summary>
	/// <returns>The last function name.</returns>
	public string GetLastFunctionName()
	{
		if(_anyFunction==null){
			return null;
		}
		int index = GetCountFunctions() - 1;
		// index cannot be negative, because a non-null delegate has at least one entry.
		return _anyFunction.GetInvocationList()[index].Method.Name;
	}
	/// <summary>
	/// Проверить наличие функции в списке отправки.
	/// </summary>
	/// <returns><c>true</c>, if function exist was ised, <c>false</c> otherwise.</returns>
	/// <param name="functionName">Function name.</param>
	public bool IsFunctionExist(string functionName)
	{
		if(_anyFunction==null)
		{
			return false;
		}
		
		foreach(Delegate del in _anyFunction.GetInvocationList())
		{//если такой делегат уже есть, то выходим. Функция этого класса уже в списке
			if (del.Method.Name.Equals(functionName))
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Найти совпадение.
	/// </summary>
	/// <returns><c>true</c>, if function exist was ised, <c>false</c> otherwise.</returns>
	/// <param name="function">Function.</param>
	public bool IsFunctionExist(AttachFunctionHandler function)
	{
		if(_anyFunction==null)
		{
			return false;
		}
		
		foreach(Delegate del in _anyFunction.GetInvocationList())
		{//если такой делегат уже есть, то выходим. Функция этого класса уже в списке
			if (del.Method.Name.Equals(function.Method.Name))
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Проверить наличие этой функции в конце списка отправки.
	/// </summary>
	/// <returns><c>true</c>, if function exist was ised, <c>false</c> otherwise.</returns>
	/// <param name="function">Function.</param>
	public bool IsLastFunctionExist(AttachFunctionHandler function)
	{
		if(_anyFunction==null)
		{
			return false;
		}

		int index = GetCountFunctions() - 1;
		// Compares method names only, so a different target with the same method name also counts
		// as the last function.
		return _anyFunction.GetInvocationList()[index].Method.Name.Equals(function.Method.Name);
	}
}
