// The start: dotnet run --project example -- [SceneName], then one command a line on standard input.
using System;

Host.Start(args.Length > 0 ? args[0] : "MainMenu");
string line;
while ((line = Console.ReadLine()) != null && Host.Command(line)) { }
