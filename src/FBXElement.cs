using System.Collections.Generic;

/// <summary>
/// Разобранный узел FBX: тип, значения после ключа и именованные свойства.
/// </summary>
public class FBXElement
{
    public string ObjectType;
    public List<string> Properties = new List<string>();
    private readonly Dictionary<string, object> namedProperties = new Dictionary<string, object>();

    public FBXElement(string objectType)
    {
        ObjectType = objectType;
    }

    /// <summary>
    /// Идентификатор узла - первое значение после ключа.
    /// </summary>
    public string Id
    {
        get { return Properties.Count > 0 ? Properties[0] : null; }
    }

    public T GetProperty<T>(string name)
    {
        object value;
        // Returns default(T) both when the name is missing and when the stored value has another
        // type, so an int stored under a name and read as float gives 0.
        if (namedProperties.TryGetValue(name, out value) && value is T)
        {
            return (T)value;
        }
        return default(T);
    }

    /// <summary>
    /// Overwrites any earlier value under the same name; the runtime type stored here decides which
    /// T GetProperty can read back.
    /// </summary>
    public void SetProperty<T>(string name, T value)
    {
        namedProperties[name] = value;
    }
}
