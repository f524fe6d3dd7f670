// Stand-in for the A550 probe: command-line entry point.
//   dotnet run --project stubs/Probe -- <port> <values file>
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace Probe
{
    internal static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 2 || !int.TryParse(args[0], out int port) || port < 0 || port > 65535)
            {
                Console.Error.WriteLine("Stand-in for the A550 probe (ZIV93 over TCP on 127.0.0.1).");
                Console.Error.WriteLine("usage: dotnet run --project stubs/Probe -- <port> <values file>");
                Console.Error.WriteLine("  port 0 picks a free port; the values file format is described in stubs/Probe/werte.txt");
                return 2;
            }
            string file = Path.GetFullPath(args[1]);
            if (!File.Exists(file))
            {
                Console.Error.WriteLine("values file not found: " + file);
                return 2;
            }

            using (var done = new ManualResetEventSlim())
            using (var sonde = new Sonde(port, file))
            {
                try
                {
                    sonde.Start();
                }
                catch (System.Net.Sockets.SocketException e)
                {
                    Console.Error.WriteLine("cannot listen on 127.0.0.1:" + port + ": " + e.Message);
                    return 1;
                }

                Action<PosixSignalContext> onSignal = ctx => { ctx.Cancel = true; done.Set(); };
                using (PosixSignalRegistration.Create(PosixSignal.SIGINT, onSignal))
                using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, onSignal))
                {
                    Console.WriteLine("A550 probe stand-in listening on 127.0.0.1:" + sonde.Port + ", values from " + file);
                    if (Console.IsInputRedirected)
                    {
                        // e.g. started with </dev/null or from a script: Enter is not available, run until killed
                        Console.WriteLine("stdin is redirected: running until Ctrl-C / SIGTERM");
                    }
                    else
                    {
                        Console.WriteLine("press Enter or Ctrl-C to stop");
                        var reader = new Thread(() =>
                        {
                            try
                            {
                                if (Console.ReadLine() != null)
                                    done.Set(); // EOF (closed stdin) does not stop the stand-in
                            }
                            catch (IOException) { }
                        }) { IsBackground = true, Name = "Probe stdin" };
                        reader.Start();
                    }
                    done.Wait();
                }
                sonde.Stop();
                Console.WriteLine("A550 probe stand-in stopped");
            }
            return 0;
        }
    }
}
