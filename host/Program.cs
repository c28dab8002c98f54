// The start: `dotnet run --project host [SEED]`, then one command a line on standard input.
var host = new Host(args.Length > 0 ? int.Parse(args[0]) : (int?)null);
System.Console.Write(host.Screen());
string line;
while (host.Running && (line = System.Console.ReadLine()) != null)
{
    host.Do(line);
    if (host.Running) System.Console.Write(host.Screen());
}
