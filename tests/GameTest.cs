using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the example as a first launch, with its own PlayerPrefs file and no network.</summary>
public abstract class GameTest : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

    protected GameTest()
    {
        Offline();
        Host.prefsPath = prefs;
        Restart();
    }

    /// <summary>Every request goes to a closed loopback port and fails at once.</summary>
    protected static void Offline() => HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");

    protected static void Do(params string[] lines)
    {
        foreach (string line in lines) Program.Do(line);
    }

    protected static GameObject Find(string name) => Host.Find(name);
    protected static bool Shown(string name) => Host.Find(name)?.activeInHierarchy == true;
    protected static string TextOf(string name) => Find(name).GetComponent<UnityEngine.UI.Text>().text;
    protected static bool Logged(string line) => Debug.lines.Contains(line);

    /// <summary>Starts the game again in this process, as a new launch reads the same PlayerPrefs file.</summary>
    protected static void Restart()
    {
        Logic.ToLevel = false;
        Debug.lines.Clear();
        Program.Start();
    }

    /// <summary>Starts again with these PlayerPrefs stored, and waits for the main menu.</summary>
    protected static void StartWith(params (string key, int value)[] prefs)
    {
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
        Restart();
        Do("run 2");
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("LINK_JSON", null);
        File.Delete(prefs);
    }
}

/// <summary>A loopback HTTP server and proxy: it answers every request line's target with answer(target).</summary>
sealed class LoopbackServer : IDisposable
{
    readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    public readonly string url;

    public LoopbackServer(Func<string, (int status, string body)> answer)
    {
        listener.Start();
        url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
        Task.Run(async () =>
        {
            while (true)
            {
                TcpClient client;
                try { client = await listener.AcceptTcpClientAsync(); } catch (Exception) { return; }
                using (client)
                {
                    NetworkStream stream = client.GetStream();
                    var reader = new StreamReader(stream);
                    string target = reader.ReadLine().Split(' ')[1];
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    var (status, body) = answer(target);
                    byte[] bytes = Encoding.UTF8.GetBytes(body);
                    stream.Write(Encoding.ASCII.GetBytes($"HTTP/1.1 {status} Status\r\nContent-Length: {bytes.Length}\r\nConnection: close\r\n\r\n"));
                    stream.Write(bytes);
                }
            }
        });
    }

    public void Dispose() => listener.Stop();
}
