/*
 * Sample class that logs a string or the current time and can bind a delegate to a method chosen
 * by the current state's name.
 */
using System;
using System.Reflection;
using UnityEngine;

public class ExampleClass
{
    public string somethingToLog;

    private Enum _currentState;

    private Action someAction = LogCurrentTime;

    public void Log()
    {
        Debug.Log(somethingToLog);
    }

    public static void LogCurrentTime()
    {
        Debug.Log(Time.time.ToString());
    }

    public Enum currentState
    {
        get
        {
            return _currentState;
        }
        set
        {
            _currentState = value;
        }
    }

    // this pattern is quite common, but feel free to retool it however you want.
    private T ConfigureDelegate<T>(string methodRoot, T Default) where T : class
    {
        // Looks up an instance method, public or not, named after the state, an underscore and
        // methodRoot, e.g. state Idle with root "Update" finds Idle_Update; when no such method
        // exists, the given default is returned.
        MethodInfo method = this.GetType().GetMethod(_currentState.ToString() + "_" + methodRoot, BindingFlags.InvokeMethod | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);

        if (method != null)
            return Delegate.CreateDelegate(typeof(T), this, method) as T;
        else
            return Default;
    }
}
