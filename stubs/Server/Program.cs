// Stand-in du backend REST de l'app (celui que DranoLixApiClient appelle), qu'on ne peut pas avoir ici :
// ASP.NET Core lié à 127.0.0.1, état en mémoire chargé de seed.json et changé par chaque POST/PUT/DELETE.
// Usage : dotnet run --project stubs/Server -- <port> [fichier-seed]
using Pelberia.Server;

var port = args.Length > 0 ? int.Parse(args[0]) : 5080;
var seed = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "seed.json");
using var server = BackendServer.Start(port, seed);
Console.WriteLine("Pelberia backend stand-in listening on " + server.Address);
server.WaitForShutdown();
