// Stand-in for Microsoft SQL Server, used because SQL Server cannot be had on this machine.
// Program.cs: command line, first-start creation of catalogs from T-SQL files, and the TCP listener
// (one thread per connection).
using System.Net;
using System.Net.Sockets;

namespace SqlServerStandIn;

public static class Program
{
    const string Usage = "usage: dotnet SqlServer.dll --port 14330 --data <folder> [--init <catalog>=<file.sql> ...]";

    public static int Main(string[] args)
    {
        int port = 14330; string data = null; var inits = new List<(string, string)>();
        for (int i = 0; i < args.Length; i++)
        {
            string Next() => i + 1 < args.Length ? args[++i] : throw new ArgumentException(args[i] + " needs a value");
            try
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(Next()); break;
                    case "--data": data = Next(); break;
                    case "--init":
                        var v = Next(); int eq = v.IndexOf('=');
                        if (eq <= 0) throw new ArgumentException("--init takes <catalog>=<file.sql>");
                        inits.Add((v[..eq], v[(eq + 1)..])); break;
                    default: throw new ArgumentException("unknown option " + args[i]);
                }
            }
            catch (Exception e) when (e is ArgumentException or FormatException) { Console.Error.WriteLine(e.Message + "\n" + Usage); return 2; }
        }
        if (data == null) { Console.Error.WriteLine(Usage); return 2; }
        SQLitePCL.Batteries_V2.Init();
        var cats = new Catalogs(data);
        foreach (var (name, file) in inits)
        {
            if (!File.Exists(file)) { Console.Error.WriteLine($"--init {name}: file {file} not found"); return 1; }
            var started = DateTime.Now;
            if (cats.Init(name, file, out var err)) Console.WriteLine($"created catalog {name} from {file} in {(DateTime.Now - started).TotalSeconds:0.0} s");
            else if (err != null) { Console.Error.WriteLine($"--init {name} failed: {err}"); return 1; }
        }
        // Binds only to the loopback address, so no other machine can connect; SQL Server by
        // default listens on all of the machine's addresses.
        var listener = new TcpListener(IPAddress.Loopback, port);
        try { listener.Start(); }
        catch (SocketException e) { Console.Error.WriteLine($"cannot listen on 127.0.0.1:{port}: {e.Message}"); return 1; }
        Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}, data {cats.Dir}, catalogs: {string.Join(", ", cats.Names())}");
        int next = 51;
        while (true)
        {
            var client = listener.AcceptTcpClient();
            client.NoDelay = true;
            var conn = new TdsConnection(client, cats, Interlocked.Increment(ref next));
            new Thread(conn.Run) { IsBackground = true }.Start();
        }
    }
}
