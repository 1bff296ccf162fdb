using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GalriNex.Tests
{
    /// <summary>
    /// Starts the stand-in register (stubs/RegisterStub) on a free port and, for the serial line,
    /// socat with a pty bridged to it; stops both when disposed.
    /// </summary>
    public sealed class Register : IDisposable
    {
        public readonly int Port = FreePort();
        public readonly string Tty;
        readonly Process stub, bridge;

        public Register() : this(false)
        {
        }

        internal Register(bool serial)
        {
            stub = Start("mono", "\"" + typeof(RegisterStub.Program).Assembly.Location + "\" " + Port);
            WaitFor(() => new TcpClient("127.0.0.1", Port).Close());
            if (!serial)
                return;
            Tty = Path.Combine(Path.GetTempPath(), "galrinex-tty-" + Port);
            bridge = Start("socat", "pty,link=" + Tty + ",raw,echo=0 tcp:127.0.0.1:" + Port);
            WaitFor(() => { if (!File.Exists(Tty)) throw new IOException(); });
        }

        public static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>
        /// A register that misbehaves: takes one connection, reads one frame and answers with reply,
        /// or says nothing when reply is null. Returns the port it listens on.
        /// </summary>
        public static int Misbehaving(byte[] reply)
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            new Thread(() =>
            {
                using (TcpClient c = l.AcceptTcpClient())
                {
                    c.GetStream().Read(new byte[1024], 0, 1024);
                    if (reply != null)
                        c.GetStream().Write(reply, 0, reply.Length);
                    Thread.Sleep(2000);
                }
                l.Stop();
            }) { IsBackground = true }.Start();
            return ((IPEndPoint)l.LocalEndpoint).Port;
        }

        static Process Start(string file, string args)
        {
            return Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false });
        }

        static void WaitFor(Action ready)
        {
            for (int i = 0; ; i++)
            {
                try { ready(); return; }
                catch (Exception) when (i < 100) { Thread.Sleep(100); }
            }
        }

        public void Dispose()
        {
            foreach (Process p in new[] { bridge, stub })
                if (p != null) { p.Kill(); p.WaitForExit(); }
            if (Tty != null)
                File.Delete(Tty);
        }
    }
}
