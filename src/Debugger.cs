/*
 * Forwards any message, unchanged, to Unity's Debug.Log.
 */
using UnityEngine;

public class Debugger
{
    public static void Print(object message)
    {
        Debug.Log(message);
    }
}
