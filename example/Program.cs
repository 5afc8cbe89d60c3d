using System;
using System.Text;
using UnityEngine;

/// <summary>
/// The start: builds the scene as a scene load would, then plays the commands typed on standard
/// input (see PlayerLoop) until `quit` or the end of the input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        Scene.Build();
        PlayerLoop.Run(Console.In);
    }
}
