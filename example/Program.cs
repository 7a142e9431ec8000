// The host's part, which Unity's player would do: runs the scene at about 60 frames a second with src/ as the
// working directory (as Unity runs in its project folder), and reads typed commands standing for the user's inputs.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Directory.SetCurrentDirectory(KitchenScene.SourceFolder());
        KitchenScene.Build();

        var lines = new BlockingCollection<string>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Add(line);
            }
            lines.Add("quit");
        });
        reader.IsBackground = true;
        reader.Start();

        var clock = Stopwatch.StartNew();
        while (true)
        {
            while (lines.TryTake(out string line))
            {
                if (!Commands.Run(line))
                {
                    return 0;
                }
            }
            PlayerLoop.Frame();
            int sleep = (int)(Time.frameCount * 1000 / 60 - clock.ElapsedMilliseconds);
            if (sleep > 0)
            {
                Thread.Sleep(sleep);
            }
        }
    }
}
