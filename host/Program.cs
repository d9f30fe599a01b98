// The program's start: does Unity's part and no more (the frame loop of the UnityEngine stand-in).
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Engine.Frame();
        Console.WriteLine("host: frame " + Time.frameCount + " run");
        return 0;
    }
}
