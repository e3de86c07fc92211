/*
 * Holds a single static integer field that starts at -1.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

public class Binding
{
    /// <summary>
    /// Static, so every reader and writer shares this one value.
    /// </summary>
    public static int last_get_money = -1;
}
