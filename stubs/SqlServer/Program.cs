// Stand-in for Microsoft SQL Server: starts the TDS server on 127.0.0.1.
// Usage: dotnet run --project stubs/SqlServer -- --port 14333 --data <folder> --seed stubs/SqlServer/seed
using SqlServerStandIn;

string Option(string name, string fallback)
{
    var i = Array.IndexOf(args, name);
    return i >= 0 && i + 1 < args.Length ? args[i + 1] : fallback;
}

var server = new Server(Option("--data", Path.Combine(Path.GetTempPath(), "sqlserver-standin")), Option("--seed", null));
var port = server.Start(int.Parse(Option("--port", "14333")));
Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1,{port}");
Thread.Sleep(Timeout.Infinite);
