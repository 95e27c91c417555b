// The host program: plays the engine's part, it is not Unity's player. It builds the scene (Host),
// then runs frames paced at 1/30 s, taking one command a line from standard input; while no command
// waits, frames keep running, so time passes and network replies arrive. Ends on quit or end of input.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text;
using System.Threading;

static class Program
{
    static void Main()
    {
        Console.OutputEncoding = new UTF8Encoding(false);
        TextReader input = new StreamReader(Console.OpenStandardInput(), new UTF8Encoding(false));
        BlockingCollection<string> lines = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = input.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        });
        reader.IsBackground = true;

        Host host = Host.Build(true);
        reader.Start();
        while (!host.Quit)
        {
            string line;
            if (lines.TryTake(out line))
            {
                string output = host.Execute(line);
                if (output.Length > 0) Console.WriteLine(output);
            }
            else if (lines.IsCompleted) break;
            else host.Frame();
        }
    }
}
