/*
 * Runs the example program end to end against the simulated vest and licence server, feeding
 * commands on standard input and checking the printed lines and the lines the vest received. xUnit
 * makes a new instance for each test, so each test starts its own vest on a fresh temporary path
 * and a server on a free loopback port. Run clears the static Scene.objects first, because
 * Program.Main adds to it on every call.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class JobTests
{
    string uuid = Guid.NewGuid().ToString();
    string path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "vest");
    string url = FreeUrl();
    BlockingCollection<string> vest;

    public JobTests()
    {
        vest = Vest.Start(path, url, uuid);
    }

    static string FreeUrl()
    {
        // Port 0 lets the system pick a free port. The listener is stopped at once so the port is
        // free for the HttpListener, or, as in the refused-connection test, left with nobody
        // listening.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        string url = "http://" + listener.LocalEndpoint + "/";
        listener.Stop();
        return url;
    }

    string[] Run(string commands, string port = null, string server = null)
    {
        Scene.objects.Clear();
        StringWriter output = new StringWriter();
        Console.SetIn(new StringReader(commands));
        Console.SetOut(output);
        // Tests pass path + "-none" to name a serial port that does not exist, or a fresh URL to
        // name a server that is not there.
        Program.Main(new[] { port ?? path, server ?? url });
        // Debug.Log also writes to Console, so its messages come back among the frame lines.
        return output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
    }

    List<string> Sent()
    {
        List<string> lines = new List<string>();
        // Each take waits up to half a second, so the loop returns every line sent before the vest
        // has gone quiet that long, in arrival order.
        while (vest.TryTake(out string line, 500))
        {
            lines.Add(line);
        }
        return lines;
    }

    [Fact]
    public void SpotsBlinkAndHoldWhilePointed()
    {
        // Each command prints one line, so frames[i] shows the state after the i-th command; each
        // "wait 0.6" is 30 frames.
        string[] frames = Run("wait 0.6\npoint -1 0\nwait 0.6\nwait 0.6\npoint 5 5\nwait 0.6");
        Assert.Contains("lMid:hidden", frames[0]);
        Assert.All(frames[1..5], f => Assert.Contains("lMid:shown", f));
        Assert.NotEqual(frames[2].Contains("rUp:shown"), frames[3].Contains("rUp:shown"));
        Assert.Contains("lMid:hidden", frames[5]);
    }

    [Fact]
    public void HitSpotGrowsAndSendsItsVibration()
    {
        // "click 1 1" lands on the spot at (1, 1), "point -1 0" then "press" clicks the spot at
        // (-1, 0), and "click 0 5" hits nothing, so exactly two lines reach the vest.
        string[] frames = Run("click 1 1\nwait 0.2\nwait 0.6\npoint -1 0\npress\nclick 0 5");
        Assert.Matches("rUp:\\w+:1.2", frames[1]);
        Assert.Matches("rUp:\\w+:1.00", frames[2]);
        Assert.Matches("lMid:\\w+:1.04", frames[4]);
        Assert.Equal(new[] { "rUp knock", "lMid knock" }, Sent());
    }

    [Fact]
    public void ScrollWheelTurnsTheVest()
    {
        Assert.Equal(new[] { "turn -10", "turn 0", "turn 10" }, Run("scroll -1\nscroll 1\nscroll 1").Select(f => f.Split(" | ")[1]));
    }

    [Fact]
    public void ButtonsShakeTheVest()
    {
        Run("button ALL Shake\nbutton Right side Shake\nbutton Left side Shake");
        Assert.Equal(new[] { "allStimulate", "rUp 10", "rDown 10", "rMid 10", "rBack 10", "lBack 10", "lDown 10", "lMid 10", "lUp 10" }, Sent());
    }

    [Fact]
    public void SequencesShakeEverySpotOnce()
    {
        Run("turns 0.1\nwait 1\nrandom\nwait 2");
        List<string> sent = Sent();
        string[] spots = { "lUp tap", "lMid knock", "lDown hit", "lBack tap", "rUp knock", "rMid hit", "rDown tap", "rBack knock" };
        Assert.Equal(spots, sent.Take(8));
        Assert.Equal(spots.Order(), sent.Skip(8).Order());
    }

    [Fact]
    public void VestUuidShowsTheServersReplyOrTheFailure()
    {
        Assert.EndsWith("text UUID " + uuid + " is not registered", Run("button Vest UUID").Last());
        Assert.EndsWith("text The port is closed.", Run("button Vest UUID", path + "-none").Last());
        // Nothing listens on a fresh free URL, so the request to the server fails, while the vest
        // still answers each uuid query.
        string[] down = Run("button Vest UUID\nbutton Vest UUID", path, FreeUrl());
        Assert.Equal(2, down.Count(l => l == uuid));
        Assert.Contains("text Connection refused", down.Last());
    }

    [Fact]
    public void StatusFollowsTheVest()
    {
        Assert.Contains("status green working", Run("wait 0").Last());
        Assert.Contains("status red not working", Run("wait 0", path + "-none").Last());
    }
}
