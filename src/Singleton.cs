/*
 * Lazily creates one instance of T through its non-public parameterless constructor, found by
 * reflection. The null check, the lock and the second check ensure that concurrent first calls
 * build only one instance, and the volatile field lets other threads see the finished instance.
 */
using System;
using System.Reflection;

public static class Singleton<T> where T : class {
    
    private static volatile T _instance;
    private static object _lock;

    static Singleton()
    {
        Singleton<T>._lock = new object();
    }

    public static T GetInstance
    {
        get {
            if (_instance == null)
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        // Attempt to get non-public constructor which requires no parameters
                        ConstructorInfo ctor = null;
                        try
                        {
                            ctor = typeof(T).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
                        }
                        catch (Exception) { 
                            return default(T); 
                        }

                        // When no such constructor exists, or it is internal, null is returned and
                        // nothing is cached, so each later call tries again.
                        if (ctor == null || ctor.IsAssembly)
                            return default(T);
                        _instance = (T)ctor.Invoke(null);
                        
                    }
                }
            }
            return _instance;
        }
    }
}
