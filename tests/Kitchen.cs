using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The start, as a test runs it: the abe-sim stand-in in its own process, and the example's scene in this one.
public sealed class Kitchen : IDisposable
{
    readonly Process sim;
    readonly List<string> simLog = new List<string>();
    /// <summary>
    /// Kept from before the redirect so Dispose can put the console back.
    /// </summary>
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();
    readonly TextWriter captured;

    public Kitchen(bool withSim = true)
    {
        if (withSim)
        {
            // Starts AbeSim.dll from the test output folder; the path is quoted so a folder with
            // spaces stays one argument.
            sim = Process.Start(new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "AbeSim.dll") + "\"")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
            });
            // Lines arrive on another thread, so the list is locked here and in Log; a null Data
            // marks the end of the stream and is dropped.
            sim.OutputDataReceived += (s, e) => { if (e.Data != null) lock (simLog) simLog.Add(e.Data); };
            sim.BeginOutputReadLine();
            // Waits up to 10 s for a line containing "listening" so no order is sent before the
            // port is open.
            Assert.True(Wait(() => Log.Any(l => l.Contains("listening")), 10000), "the abe-sim stand-in did not start");
        }
        captured = TextWriter.Synchronized(output);
        Console.SetOut(captured);
        // Must precede Build: any relative path the build reads is resolved from the scene's
        // source folder.
        Directory.SetCurrentDirectory(KitchenScene.SourceFolder());
        KitchenScene.Build();
    }

    public List<string> Log
    {
        // A copy, so callers can enumerate it while output lines keep being appended.
        get { lock (simLog) return simLog.ToList(); }
    }

    /// <summary>
    /// The condition is tested before the clock, so one that is already true returns at once even
    /// with 0 ms; otherwise it polls every 10 ms.
    /// </summary>
    static bool Wait(Func<bool> condition, int milliseconds)
    {
        var clock = Stopwatch.StartNew();
        while (!condition())
        {
            if (clock.ElapsedMilliseconds > milliseconds) return false;
            Thread.Sleep(10);
        }
        return true;
    }

    /// <summary>What the scripts printed on the console (Debug output) since the kitchen was built.</summary>
    public string Output
    {
        get { lock (captured) return output.ToString(); }
    }

    /// <summary>Runs frames until the kitchen is loaded (the loading screen hides).</summary>
    public void Load()
    {
        Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("abe") != null && GameObject.Find("LoadingScreen") == null, 3000), "the kitchen did not load");
    }

    /// <summary>Runs frames until the stand-in has received the command with a body containing every part; returns that body.</summary>
    public string Received(string command, params string[] parts)
    {
        string found = null;
        int seen = 0;
        // The result of RunUntil is not used; the assert below reports the failure with the
        // command and parts.
        PlayerLoop.RunUntil(() =>
        {
            // Only lines beginning with the command and a space count, so "to-cut" never matches a
            // longer command name; each part is a plain substring.
            found = Log.Skip(seen).FirstOrDefault(l => l.StartsWith(command + " ") && parts.All(p => l.Contains(p)));
            return found != null;
        }, 3000);
        Assert.True(found != null, "abe-sim did not receive " + command + " with " + string.Join(", ", parts));
        return found;
    }

    /// <summary>Changes the simulation directly, as abe-sim's own side would.</summary>
    public static string Sim(string command, string body)
    {
        using (var client = new System.Net.Http.HttpClient())
        {
            // Blocks until abe-sim answers; the status code is not checked and the body comes back
            // as text.
            var answer = client.PostAsync("http://localhost:54321/abe-sim-command/" + command, new System.Net.Http.StringContent(body)).Result;
            return answer.Content.ReadAsStringAsync().Result;
        }
    }

    /// <summary>Answers on abe-sim's port in its place (once the stand-in has stopped): each request gets the text that
    /// answer returns for it, or nothing more where answer returns null, having dealt with the request itself.</summary>
    public static HttpListener Serve(Func<HttpListenerContext, string> answer)
    {
        var listener = new HttpListener();
        // The same port Sim posts to, so this only binds once the simulator process has exited
        // (see StopSim).
        listener.Prefixes.Add("http://localhost:54321/");
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                try
                {
                    // Blocks for the next request; once the listener is stopped it throws and the
                    // catch ends the thread, as does an exception from answer.
                    HttpListenerContext context = listener.GetContext();
                    string text = answer(context);
                    if (text != null)
                    {
                        byte[] body = Encoding.UTF8.GetBytes(text);
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                }
                catch (Exception)
                {
                    return;
                }
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    public void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Commands.Run(command);
        }
    }

    public static GameObject Find(string name)
    {
        return Commands.Lookup(name);
    }

    public void StopSim()
    {
        if (sim != null && !sim.HasExited)
        {
            sim.Kill();
            // Waits for the exit so the port is released before Serve binds it.
            sim.WaitForExit();
        }
    }

    public void Dispose()
    {
        StopSim();
        PlayerLoop.Reset();
        // Restored last, so anything printed while the player loop resets still lands in Output.
        Console.SetOut(console);
    }
}
