/*
 * Plain log messages go to Logging.AddSimpleLogMessage instead of the Unity console, while errors,
 * exceptions and warnings pass straight through to UnityEngine.Debug. Every Assert overload has an
 * empty body, so no condition is ever checked. Inside a namespace, name lookup checks
 * global-namespace types before a file's using directives, so a bare Debug in code that also
 * imports UnityEngine resolves to this class.
 */
using drataVio;
using UnityEngine;

public static class Debug
{
    public static void Log(object message)
    {
        // A null message throws here, because ToString is called on it directly.
        Logging.AddSimpleLogMessage(message.ToString());
    }

    public static void Log(object message, Object context)
    {
        // The context object is dropped, so the Unity console cannot highlight it.
        Logging.AddSimpleLogMessage(message.ToString());
    }

    public static void LogError(object message)
    {
        UnityEngine.Debug.LogError(message);
    }

    public static void LogError(object message, Object context)
    {
        UnityEngine.Debug.LogError(message, context);
    }

    public static void LogException(string message, System.Exception exception)
    {
        // The original exception becomes the inner exception of a new one that carries the
        // message.
        UnityEngine.Debug.LogException(new System.Exception(message, exception));
    }

    static public void LogException(System.Exception exception)
    {
        UnityEngine.Debug.LogException(exception);
    }

    static public void LogException(System.Exception exception, Object context)
    {
        UnityEngine.Debug.LogException(exception, context);
    }

    public static void LogWarning(object message)
    {
        UnityEngine.Debug.LogWarning(message);
    }

    public static void LogWarning(object message, Object context)
    {
        UnityEngine.Debug.LogWarning(message, context);
    }

    /// <summary>
    /// The caller still evaluates its arguments, but the body does nothing with them.
    /// </summary>
    public static void Assert(bool condition)
    {
    }

    public static void Assert(bool condition, Object context)
    {
    }

    public static void Assert(bool condition, object message)
    {
    }

    public static void Assert(bool condition, string message)
    {
    }

    public static void Assert(bool condition, object message, Object context)
    {
    }

    public static void Assert(bool condition, string message, Object context)
    {
    }
}
