// Stands in for: the hosts of the web services NordaLix reads. Usage: dotnet run -- http://127.0.0.1:5080  (or --urls URL)
var url = "http://127.0.0.1:5080";
for (int i = 0; i < args.Length; i++)
{
    if (args[i] == "--urls" && i + 1 < args.Length) url = args[++i];
    else if (args[i].StartsWith("--urls=")) url = args[i].Substring(7);
    else if (!args[i].StartsWith("--")) url = args[i];
}
var app = StubServer.Server.Start(url);
Console.WriteLine("Stub server listening on " + url);
app.WaitForShutdown();
