using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts Big Bear and reads commands from standard input, one a line, until "quit" or the end of input.
/// Options: --data DIR (saved profile and settings), --seed N, --language NAME, --image FILE (what the image picker picks), --log,
/// --example (the library's state controller example instead of the game).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string data = Path.Combine(Environment.CurrentDirectory, "bigbear-data");
        int? seed = null;
        bool example = false;
        for (int i = 0; i < args.Length; i++)
        {
            string option = args[i];
            try
            {
                switch (option)
                {
                    case "--data": data = args[++i]; break;
                    case "--seed": seed = int.Parse(args[++i]); break;
                    case "--language": Engine.Language = Enum.Parse<SystemLanguage>(args[++i]); break;
                    case "--image": PelbeLor.Native.DraberoNative.PickedImagePath = args[++i]; break;
                    case "--log": Debug.Output = s => Console.Error.WriteLine(s); break;
                    case "--example": example = true; break;
                    default: Console.WriteLine($"unknown option {option}: left out"); break;
                }
            }
            // a missing or malformed value: the option is left out
            catch (Exception ex) when (Host.Unreadable(ex))
            {
                Console.WriteLine($"cannot read {option}: {ex.Message} It is left out.");
            }
        }
        if (Debug.Output == null || args.Length == 0 || Array.IndexOf(args, "--log") < 0)
            Debug.Output = s => { if (s.StartsWith("Error") || s.StartsWith("Exception")) Console.Error.WriteLine(s); };
        Host.Paced = true;
        Host.Boot(data, seed, example);
        string line;
        while ((line = Console.ReadLine()) != null)
            if (!Host.Execute(line, Console.Out)) break;
        return 0;
    }
}
