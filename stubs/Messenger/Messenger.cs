// Stand-in for the community "Messenger" event script: named broadcasts to the listeners added under that name and signature.
using System;
using System.Collections.Generic;

public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);

public static class Messenger
{
    // Delegates are immutable, so a broadcast runs the list as it was when it started.
    static readonly Dictionary<(string, Type), Delegate> s_listeners = new Dictionary<(string, Type), Delegate>();

    /// <summary>Host call: forgets every listener of every signature.</summary>
    public static void Clear() { s_listeners.Clear(); }

    internal static void Add<D>(string name, D listener) where D : Delegate
    {
        s_listeners[(name, typeof(D))] = Delegate.Combine(Get<D>(name), listener);
    }

    internal static void Remove<D>(string name, D listener) where D : Delegate
    {
        Delegate rest = Delegate.Remove(Get<D>(name), listener);
        if (rest == null) s_listeners.Remove((name, typeof(D)));
        else s_listeners[(name, typeof(D))] = rest;
    }

    internal static D Get<D>(string name) where D : Delegate
    {
        return (D)s_listeners.GetValueOrDefault((name, typeof(D)));
    }

    public static void AddListener(string name, Callback listener) { Add(name, listener); }
    public static void RemoveListener(string name, Callback listener) { Remove(name, listener); }
    public static void Broadcast(string name) { Get<Callback>(name)?.Invoke(); }
}

public static class Messenger<T>
{
    public static void AddListener(string name, Callback<T> listener) { Messenger.Add(name, listener); }
    public static void RemoveListener(string name, Callback<T> listener) { Messenger.Remove(name, listener); }
    public static void Broadcast(string name, T arg1) { Messenger.Get<Callback<T>>(name)?.Invoke(arg1); }
}

public static class Messenger<T, U>
{
    public static void AddListener(string name, Callback<T, U> listener) { Messenger.Add(name, listener); }
    public static void RemoveListener(string name, Callback<T, U> listener) { Messenger.Remove(name, listener); }
    public static void Broadcast(string name, T arg1, U arg2) { Messenger.Get<Callback<T, U>>(name)?.Invoke(arg1, arg2); }
}

public static class Messenger<T, U, V>
{
    public static void AddListener(string name, Callback<T, U, V> listener) { Messenger.Add(name, listener); }
    public static void RemoveListener(string name, Callback<T, U, V> listener) { Messenger.Remove(name, listener); }
    public static void Broadcast(string name, T arg1, U arg2, V arg3) { Messenger.Get<Callback<T, U, V>>(name)?.Invoke(arg1, arg2, arg3); }
}
