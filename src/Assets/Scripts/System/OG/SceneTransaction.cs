/*
 * Passes values between scenes through one shared instance. Get returns the stored value cast to
 * T, or the default when the key is absent; Pop also removes the key. A value of an unrelated type
 * makes the cast throw.
 */
using System.Collections.Generic;

namespace OG;

public class SceneTransaction
{
    public static readonly SceneTransaction Instance = new SceneTransaction();

    private Dictionary<string, object> values = new Dictionary<string, object>();

    public void Put(string key, object value)
    {
        values[key] = value;
    }

    public T Get<T>(string key, T defaultValue)
    {
        object _value;
        return values.TryGetValue(key, out _value) ? (T)_value : defaultValue;
    }

    public T Pop<T>(string key, T defaultValue)
    {
        T _value = Get(key, defaultValue);
        values.Remove(key);
        return _value;
    }
}
