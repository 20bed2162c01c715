// The console host: `dotnet run --project example [FILE]` loads MainScene and reads one command a
// line from standard input, or from FILE (see Host.Command and README for the commands).
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        bool echo = args.Length > 0 || Console.IsInputRedirected;
        if (!Host.Start())
        {
            Console.WriteLine("MainScene did not come up");
            return 1;
        }
        Host.Errors(Console.Out);
        string line;
        while ((line = input.ReadLine()) != null)
        {
            if (echo) Console.WriteLine("> " + line);
            if (!Host.Command(line, Console.Out)) break;
        }
        return 0;
    }
}
