// A stand-in for the haptic vest, on a pseudo-terminal at PATH, and for the maker's UUID server on
// URL, a licence server that always refuses.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using System.Threading;
using Microsoft.Win32.SafeHandles;

public static class Vest
{
    [DllImport("libc")]
    static extern int openpty(out int master, out int slave, byte[] name, IntPtr termp, IntPtr winp);

    /// <summary>
    /// Starts the vest and the server; hands back the lines that the vest receives.
    /// </summary>
    public static BlockingCollection<string> Start(string path, string url, string uuid)
    {
        byte[] name = new byte[64];
        openpty(out int master, out int slave, name, IntPtr.Zero, IntPtr.Zero);
        File.Delete(path);
        File.CreateSymbolicLink(path, Encoding.ASCII.GetString(name).TrimEnd('\0'));
        FileStream stream = new FileStream(new SafeFileHandle(master, true), FileAccess.ReadWrite, 1);
        BlockingCollection<string> lines = new BlockingCollection<string>();
        HttpListener server = new HttpListener();
        server.Prefixes.Add(url);
        server.Start();
        new Thread(() =>
        {
            StreamReader reader = new StreamReader(stream);
            for (string line; (line = reader.ReadLine()?.Trim()) != null;)
            {
                lines.Add(line);
                if (line == "uuid")
                {
                    stream.Write(Encoding.ASCII.GetBytes(uuid + "\n"));
                }
            }
        }) { IsBackground = true }.Start();
        new Thread(() =>
        {
            while (true)
            {
                HttpListenerContext context = server.GetContext();
                string msg = "UUID " + context.Request.QueryString["uuid"] + " is not registered";
                context.Response.OutputStream.Write(JsonSerializer.SerializeToUtf8Bytes(new { result = false, msg }));
                context.Response.Close();
            }
        }) { IsBackground = true }.Start();
        return lines;
    }

    static void Main(string[] args)
    {
        string uuid = Guid.NewGuid().ToString();
        BlockingCollection<string> lines = Start(args[0], args[1], uuid);
        Console.WriteLine("vest " + uuid + " on " + args[0]);
        foreach (string line in lines.GetConsumingEnumerable())
        {
            Console.WriteLine("vest: " + line);
        }
    }
}
