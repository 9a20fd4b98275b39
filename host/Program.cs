using System;
using System.IO;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The start: opens the menu and runs the commands read from standard input, or from the file
    /// named as the argument, until their end, `quit` or Application.Quit.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
            GameHost.Setup();
            Engine.LoadScene("menu");
            GameHost.frames(1);
            string line;
            while ((line = input.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                if (!GameHost.Execute(line)) break;
            }
        }
    }
}
