// Stand-in for the fiscal register, which this machine does not have; not the real device.
// Usage: mono RegisterStub.exe PORT. It listens on 127.0.0.1 at PORT and serves each connection
// until it closes. Every frame that Elvavex.write builds (0x01, length, message number, command,
// parameter text, 0x05, four checksum bytes, 0x03) is answered with one frame in the layout that
// Elvavex.SendCmd parses, whose data is "0000;" followed by the parameter text received. A frame
// whose checksum does not match gets the single byte 21. There are no per-command answers.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace RegisterStub
{
    public static class Program
    {
        static readonly byte[] StatusBytes = { 0x80, 0x81, 0x82, 0x83, 0x84, 0x85 };

        public static void Main(string[] args)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        static void Serve(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                List<byte> frame = new List<byte>();
                int b;
                while ((b = stream.ReadByte()) >= 0)
                {
                    if (frame.Count == 0 && b != 0x01)
                        continue;
                    frame.Add((byte)b);
                    // The frame ends with 0x03 six bytes after its 0x05; checksum bytes are 0x30..0x3F.
                    if (b != 0x03 || frame.Count < 10 || frame[frame.Count - 6] != 0x05)
                        continue;
                    byte[] reply = Answer(frame.ToArray());
                    stream.Write(reply, 0, reply.Length);
                    frame.Clear();
                }
            }
        }

        /// <summary>
        /// Sum of the body bytes as four hex digits, each sent as 0x30 plus its value.
        /// </summary>
        static byte[] Checksum(List<byte> body)
        {
            int sum = 0;
            foreach (byte x in body)
                sum += x;
            byte[] crc = new byte[4];
            for (int i = 0; i < 4; i++)
                crc[i] = (byte)(0x30 + ((sum >> (12 - 4 * i)) & 0xF));
            return crc;
        }

        static byte[] Answer(byte[] frame)
        {
            // The body runs from the length byte through the 0x05 terminator.
            List<byte> body = new List<byte>(frame);
            body.RemoveRange(frame.Length - 5, 5);
            body.RemoveAt(0);
            byte[] crc = Checksum(body);
            for (int i = 0; i < 4; i++)
                if (frame[frame.Length - 5 + i] != crc[i])
                    return new byte[] { 21 };

            List<byte> reply = new List<byte> { 0, frame[2], frame[3] };
            reply.AddRange(new byte[] { 0x30, 0x30, 0x30, 0x30, (byte)';' });
            reply.AddRange(body.GetRange(3, body.Count - 4));
            reply.Add(0x04);
            reply.AddRange(StatusBytes);
            reply.Add(0x05);
            reply[0] = (byte)(reply.Count + 32);
            reply.AddRange(Checksum(reply));
            reply.Insert(0, 0x01);
            reply.Add(0x03);
            return reply.ToArray();
        }
    }
}
