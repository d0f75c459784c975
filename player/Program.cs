// The start: plays Block Fall on the Unity stand-in. Usage: dotnet run --project player [WIDTHxHEIGHT]
// then one command a line: "click X Y", "wait SECONDS" or "screen".
using System;

int width = 1080, height = 1920;
if(args.Length > 0)
{
	string[] size = args[0].Split('x');
	width = int.Parse(size[0]);
	height = int.Parse(size[1]);
}
Scenes.start(width, height, Console.Out);
string line;
while((line = Console.ReadLine()) != null) Scenes.run(line);
