// Starts the stand-in of the CalmeVan backend and of the Google Maps web API (see CalmeVanApiServer.cs).
CalmeVanApi.CalmeVanApiServer.Build(args).Run();
