// Stand-in for the game's REST server: starts it on the URL given with --urls (default http://127.0.0.1:5080).
ServerApp.Build(args).Run();
