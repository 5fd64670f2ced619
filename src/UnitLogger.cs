/*
 * Passes messages, optionally with a context object, to Unity's Debug.Log, unless the static
 * isEnable switch has been set to false.
 */
using System;
using UnityEngine;

public   class UnitLogger 
{
    public static bool isEnable = true;


    public  static void Log(System.Object message)
    {
        if (!isEnable) return;
        Debug.Log(message);
    }
    public static void Log(System.Object message, UnityEngine.Object context)
    {
        if (!isEnable) return;
        Debug.Log(message, context);
    }

}
