// Stands in for the outside AI, search and exchange services when run on its own:
// dotnet run --project stubs/ServiceStandIn -- --urls http://127.0.0.1:5005
using ServiceStandIn;

await StandIn.Build(args).RunAsync();
