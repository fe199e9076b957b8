/*
 * Instance returns the registered object, else the first found in the scene, else a new GameObject
 * named after the type, and runs Init once. Awake registers the first instance. Overrides of Init
 * must call base, or Init repeats on every Instance read.
 */
using UnityEngine;

/// <summary>
/// Одиночка на сцене: Instance берёт объект сцены (или создаёт его), Init вызывается один раз
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T _instance;
    private bool _isInit;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null)
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            if (!_instance._isInit)
                _instance.Init();
            return _instance;
        }
    }

    protected virtual void Awake()
    {
        if (_instance == null)
            _instance = (T)this;
        if (_instance == this && !_isInit)
            Init();
    }

    public virtual void Init()
    {
        _isInit = true;
    }
}
