// A stand-in for the program that has the editor export a message into a named pipe, for tries
// of that path: PipeStandIn EDITOR.exe FILE.wgr creates a pipe server under a new name, starts
// the editor with the file and that pipe name, and prints what the editor writes into the pipe.
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;

namespace PipeStandIn
{
    static class Program
    {
        static int Main(string[] args)
        {
            string sPipe = "multi" + Guid.NewGuid().ToString("N");
            using (NamedPipeServerStream oPipe = new NamedPipeServerStream(sPipe, PipeDirection.In))
            {
                Process oEditor = Process.Start(new ProcessStartInfo(Path.GetFullPath(args[0]), "\"" + args[1] + "\" " + sPipe) { UseShellExecute = false });
                oPipe.WaitForConnection();
                MemoryStream oMsg = new MemoryStream();
                oPipe.CopyTo(oMsg);
                oEditor.WaitForExit();
                // Bytes outside printable ASCII, such as a page bitmap's, show as <XX>.
                Console.WriteLine("RECEIVED " + oMsg.Length + " bytes: " + string.Concat(oMsg.ToArray().Select(b =>
                    0x20 <= b && b < 0x7F ? ((char)b).ToString() : "<" + b.ToString("X2") + ">")));
                Console.WriteLine("EDITOR EXIT " + oEditor.ExitCode);
                return oEditor.ExitCode;
            }
        }
    }
}
