// The host program: it does the engine's part. It builds the scene named on its command line and
// runs frames in real time, 60 a second, applying one line of standard input at a frame, until the
// input ends: "mouse X Y", "click X Y", "key N", "touch X Y", "release" or "show".
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Host
{
    public static void Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "StartScene";
        Scenes.Register(args.Contains("debug"), scene == "Controller" && args.Length > 1 ? args[1] : "127.0.0.1");
        Engine.Load(scene);
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            for (string line; (line = Console.ReadLine()) != null; )
                lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();
        Stopwatch clock = Stopwatch.StartNew();
        for (int frame = 1; !lines.IsCompleted; frame++)
        {
            lines.TryTake(out string input);
            string[] words = (input ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                Apply(words);
            }
            catch (Exception)
            {
                Console.WriteLine("Unknown input: " + input);
            }
            Engine.Step();
            if (input == "show")
                Engine.Show();
            while (clock.Elapsed.TotalSeconds < frame / 60.0)
                Thread.Sleep(1);
        }
    }

    private static void Apply(string[] words)
    {
        if (words.Length == 0 || words[0] == "show")
            return;
        if (words[0] == "key")
            Input.down.Add(Enum.Parse<KeyCode>("Alpha" + words[1]));
        else if (words[0] == "release")
            Input.touchCount = 0;
        else
        {
            var position = new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
            if (words[0] == "touch")
            {
                Input.touch = new Touch { position = position, phase = TouchPhase.Moved };
                Input.touchCount = 1;
            }
            else if (words[0] == "mouse" || words[0] == "click")
            {
                Input.mousePosition = position;
                if (words[0] == "click")
                    Input.down.Add(0);
            }
            else
                throw new ArgumentException(words[0]);
        }
    }
}
