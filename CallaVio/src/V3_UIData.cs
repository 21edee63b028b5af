/*
 * A per-object key-value store. Set adds or overwrites a value under a key. Get returns the value
 * cast to the requested type, or the given default when the key is missing or the cast fails; a
 * failed cast is also logged as an exception.
 */
using UnityEngine;
using System.Collections.Generic;

public class V3_UIData : MonoBehaviour
{
    private Dictionary<string, object> datas = new Dictionary<string, object>();

    void Start()
    {
    }

    void Update()
    {
    }

    public void Set<T>(string _key, T _value)
    {
        if (this.datas.ContainsKey(_key))
        {
            this.datas[_key] = _value;
        }
        else
        {
            this.datas.Add(_key, _value);
        }
    }

    public T Get<T>(string _key, T _default)
    {
        try
        {
            if (this.datas.ContainsKey(_key))
            {
                return (T)(this.datas[_key]);
            }
        }
        catch (System.Exception e)
        {
            CallaVio.UniCAE.Logger.CAELog.LogException(this, e);
        }

        return _default;
    }
}
