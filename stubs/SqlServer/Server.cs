// Stand-in for Microsoft SQL Server: listens on 127.0.0.1, keeps each database as a SQLite file
// in the data folder, and seeds the databases that the seed folder names when they do not exist.
using System.Net;
using System.Net.Sockets;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

public sealed class Server
{
    private readonly string _data;
    private readonly string _seed;
    private TcpListener _listener;

    public Server(string dataFolder, string seedFolder)
    {
        _data = dataFolder;
        _seed = seedFolder;
    }

    /// <summary>Starts listening (port 0 takes a free one) and returns the port.</summary>
    public int Start(int port)
    {
        Directory.CreateDirectory(_data);
        Create("master");
        if (_seed != null)
            foreach (var script in Directory.GetFiles(_seed, "*.sql").Order())
            {
                var database = Path.GetFileNameWithoutExtension(script);
                if (Exists(database)) continue;
                Create(database);
                var engine = new TSqlEngine(this, database);
                var failed = engine.Execute(File.ReadAllText(script), new Dictionary<string, object>()).FirstOrDefault(r => r.Error != null);
                engine.Connection.Dispose();
                if (failed != null) throw new InvalidOperationException(script + ": " + failed.Error);
            }
        _listener = new TcpListener(IPAddress.Loopback, port);
        _listener.Start();
        new Thread(Accept) { IsBackground = true }.Start();
        return ((IPEndPoint)_listener.LocalEndpoint).Port;
    }

    public void Stop() => _listener.Stop();

    private void Accept()
    {
        while (true)
        {
            TcpClient client;
            try { client = _listener.AcceptTcpClient(); }
            catch (Exception) { return; }
            new Thread(() => new TdsSession(this, client).Run()) { IsBackground = true }.Start();
        }
    }

    private string PathOf(string database) => Path.Combine(_data, database.ToLowerInvariant() + ".db");

    public bool Exists(string database) => File.Exists(PathOf(database));

    public void Create(string database)
    {
        // Creating a database that already exists does nothing here, whereas SQL Server's CREATE
        // DATABASE fails with an error.
        if (!Exists(database)) File.WriteAllBytes(PathOf(database), []);
    }

    /// <summary>
    /// File.Delete does not throw for a missing file, so dropping an unknown database succeeds
    /// here, unlike SQL Server's DROP DATABASE.
    /// </summary>
    public void Drop(string database) => File.Delete(PathOf(database));

    public SqliteConnection Open(string database)
    {
        var connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = PathOf(database), Pooling = false }.ToString());
        connection.Open();
        return connection;
    }
}
