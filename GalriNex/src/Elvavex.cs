/*
 * Sends numbered, checksummed command frames to a device over either a serial port or a TCP
 * socket, and parses the semicolon-separated replies, behind a COM-exposed class. OpenPort or
 * LanConnect must succeed first. Each sets the shared connection state that write and SendCmd
 * switch on, and ClosePort or LanDisConnect resets it. The command methods build a parameter
 * string and call SendCmd. SendCmd frames it through write, waits with recvResponseSerial or
 * recvResponseLan, and stores the error field, the other fields and six status bytes in fields.
 * The Read methods and GetIOerr expose those results until the next command.
 */
using System;
using System.Net.Sockets;
using System.Net;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Runtime.InteropServices;
using System.Linq;
using System.Collections.Generic;

namespace GalriNex
{
    /// <summary>
    /// One instance holds one connection and the results of the last command. SendCmd changes many
    /// fields with no locking, so calls on one instance must not overlap.
    /// </summary>
    [Guid("A94F3C94-2785-449B-9D5D-69FC80569C85")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(ElvavexEvents))]
    public class Elvavex : IElvavex
    {
        /// <summary>
        /// Source of the message numbers that write draws.
        /// </summary>
        System.Random rand;
        /// <summary>
        /// Created once and reused. OpenPort reconfigures it on every call.
        /// </summary>
        SerialPort serialPort;
        Encoding enc;
        /// <summary>
        /// Reply text that ReadOutPars returns. SendCmd sets it together with data.
        /// </summary>
        string dataxd;
        /// <summary>
        /// Sent unchanged before the first ';' of every frame that write builds.
        /// </summary>
        string Password;
        private string data;
        /// <summary>
        /// First field of the last parsed reply. It becomes "FFFF" on a reply that starts with byte
        /// 21, and any other failure leaves the previous value.
        /// </summary>
        private string dataErr;
        /// <summary>
        /// Six status bytes from the last parsed reply. They are all zero until the first reply
        /// arrives.
        /// </summary>
        private byte[] ds;
        /// <summary>
        /// Reply fields after the error field, shifted down by one, with a blank slot after the
        /// last valid entry.
        /// </summary>
        private string[] RetItem;
        /// <summary>
        /// Number of valid entries in RetItem. ReadOutParsInd bounds its index by this count.
        /// </summary>
        private int numout;
        /// <summary>
        /// Result code of the last SendCmd, which is 0 or a negative error.
        /// </summary>
        private int IOerr;
        /// <summary>
        /// The last frame that write built, kept until the next frame replaces it.
        /// </summary>
        private byte[] destination;
        private byte messageNumber;
        private enum typeConnect
        {
            NOT_CONNECT,
            SERIAL_CONNECT,
            LAN_CONNECT
        }
        /// <summary>
        /// Message number of the previous frame, so two consecutive frames never carry the same
        /// number.
        /// </summary>
        private byte previous;
        /// <summary>
        /// Result of the last wrapper call. Each call overwrites it.
        /// </summary>
        private int sendCmdRes;
        /// <summary>
        /// Excise codes queued by AddExcise for MakeExciseSaleEx. SendCmd empties it at the start
        /// of every command.
        /// </summary>
        List<string> ExciseList;
        /// <summary>
        /// Socket for the LAN transport. Each LanConnect replaces it, and it is not reset to null
        /// after closing.
        /// </summary>
        private Socket sender;
        /// <summary>
        /// Selects the transport that write and SendCmd use. With NOT_CONNECT, write sends nothing
        /// and SendCmd returns -1.
        /// </summary>
        private typeConnect tCon; 

        /// <summary>
        /// The password is "000000" until SetPassword changes it, and is placed in front of the
        /// parameters of every frame. The encoding throws on characters that have no windows-1251
        /// mapping.
        /// </summary>
        public Elvavex()
        {
            serialPort = new SerialPort();
            enc = Encoding.GetEncoding("windows-1251", new EncoderExceptionFallback(), new DecoderExceptionFallback());
            Password = "000000";
            rand = new System.Random();
            // Allocated here, so ReadStatBytes returns zeros instead of throwing before any reply.
            ds = new byte[6];
            previous = 0;
            tCon = typeConnect.NOT_CONNECT;
            sendCmdRes = 0;
            this.ExciseList = new List<string>();
            this.ExciseList.Clear();
        }
        /// <summary>
        /// When the object is collected, closes whichever transport is open and resets the state.
        /// </summary>
        ~Elvavex()
        {
            LanDisConnect();
            ClosePort();
        }
        /// <summary>
        /// Drops any previous socket first, then parses a literal IP address. A host name, or the
        /// default empty string, makes Parse throw and the method return false. tCon becomes
        /// LAN_CONNECT only after Connect succeeds. An open serial port is left open, but commands
        /// go over the socket from then on.
        /// </summary>
        public bool LanConnect(string pAddress = "", int pPort = 0)
        {
            LanDisConnect();
            bool result = true;
            try
            {
                IPAddress ipAddress = IPAddress.Parse(pAddress);
                this.sender = new Socket(ipAddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                sender.Connect(ipAddress, pPort);
                tCon = typeConnect.LAN_CONNECT;
            }
            catch (Exception e)
            {
                e.ToString();
                // LanDisConnect closes only a connected socket, so one whose connect failed is
                // closed here.
                if (this.sender != null)
                    this.sender.Close();
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Shuts down, disconnects and closes the socket only when it reports Connected, but always
        /// resets tCon. Calling it while serial is the active transport therefore also stops serial
        /// commands until OpenPort is called again.
        /// </summary>
        public bool LanDisConnect()
        {
            bool result = true;
            try
            {

                if (sender != null && sender.Connected)
                {
                    sender.Shutdown(SocketShutdown.Both);
                    sender.Disconnect(true);
                    sender.Close();
                }
            }
            catch (Exception e)
            {
                e.ToString();
                result = false;
            }
            this.tCon = typeConnect.NOT_CONNECT;
            return result;
        }
        /// <summary>
        /// Closes the port first so the settings can change. It then sets 8 data bits, no parity,
        /// one stop bit, no handshake, and 500 ms read and write timeouts. SerialPort rejects an
        /// empty name or a baud rate of 0, the defaults, and the method then returns false. tCon
        /// switches to SERIAL_CONNECT only after Open succeeds.
        /// </summary>
        public bool OpenPort(string PortName = "", int BaudRate = 0)
        {
            ClosePort();
            bool result = true;
            try
            {
                serialPort.PortName = PortName;
                serialPort.BaudRate = BaudRate;
                serialPort.Parity = Parity.None;
                serialPort.DataBits = 8;
                serialPort.StopBits = StopBits.One;
                serialPort.Handshake = Handshake.None;
                serialPort.ReadTimeout = 500;
                serialPort.WriteTimeout = 500;

                serialPort.Open();
                tCon = typeConnect.SERIAL_CONNECT;
            }
            catch (Exception e)
            {
                e.ToString();
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Resets tCon even when the LAN socket is the active transport. Later commands then return
        /// -1 until a transport is opened again, though the socket itself stays open.
        /// </summary>
        public bool ClosePort()
        {
            bool result = true;
            try
            {
                if (serialPort.IsOpen)
                {
                    serialPort.Close();
                }
            }
            catch (Exception e)
            {
                e.ToString();
                result = false;
            }
            tCon = typeConnect.NOT_CONNECT;
            return result;
        }
        /// <summary>
        /// Appends by resizing dst, so every call reallocates. write builds each frame with several
        /// such calls.
        /// </summary>
        private void addByteToEndArr(byte[] src, ref byte[] dst)
        {
            int Blen1 = src.Length;   //вычисляем размер массива, который надо добавить
            int Blen = dst.Length;    //вычисляем размер основного массива
            Array.Resize(ref dst, Blen + Blen1);    //расширяем основной массив
            Array.Copy(src, 0, dst, Blen, Blen1);   //копируем второй массив в конец первого
        }
        private void addByteToEndArr(byte src, ref byte[] dst)
        {
            int Blen = dst.Length + 1;    //вычисляем размер основного массива
            Array.Resize(ref dst, Blen);    //расширяем основной массив
            dst[Blen - 1] = src;
        }
        /// <summary>
        /// Reads hex digit pairs at even offsets, so "F3" gives {0xF3}. An odd-length string throws
        /// in Substring. That happens for a command above 0xFF, because "X2" then yields three
        /// digits, and SendCmd reports it as -4.
        /// </summary>
        byte[] StringToByteArray(string hex)
        {
            return Enumerable.Range(0, hex.Length)
                             .Where(x => x % 2 == 0)
                             .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                             .ToArray();
        }
        /// <summary>
        /// Maps each upper-case hex character to its value 0 to 15, one byte per character, so
        /// "1A3" gives {1, 10, 3}. A lower-case or non-hex character throws KeyNotFoundException.
        /// calcCRC only passes the output of ToString("X"), which is upper case.
        /// </summary>
        private byte[] StrToByteArray(string str)
        {
            Dictionary<string, byte> hexindex = new Dictionary<string, byte>();
            for (int i = 0; i <= 15; i++)
                hexindex.Add(i.ToString("X"), (byte)i);

            List<byte> hexres = new List<byte>();
            for (int i = 0; i < str.Length; i++)
                hexres.Add(hexindex[str.Substring(i, 1)]);

            return hexres.ToArray();
        }
        /// <summary>
        /// Sums every byte, writes the sum in hex, and adds each digit's value to 0x30,
        /// right-aligned in four bytes that start at 0x30. For a sum of 0x1A3 the digits are 1, 10
        /// and 3, giving {0x30, 0x31, 0x3A, 0x33}. Digits 10 to 15 become 0x3A to 0x3F, not the
        /// letters. A sum above 0xFFFF has five digits, so k starts at -1 and the indexing throws.
        /// </summary>
        byte[] calcCRC(byte[] message)
        {
            int Sum = 0;

            foreach (byte temp in message)
            {
                Sum = Sum + (temp & 0xFF);
            }

            string CRC = Sum.ToString("X");
            byte[] digits = StrToByteArray(CRC);
            byte[] checksum = new byte[] { 0x30, 0x30, 0x30, 0x30 };
            int k = checksum.Length - digits.Length;
            foreach (byte temp in digits)
            {
                checksum[k] = (byte)(checksum[k] + temp);
                k = k + 1;
            }

            return checksum;
        }
        /// <summary>
        /// Sends one frame: 0x01, a body, four checksum bytes over the body, then 0x03. The body is
        /// the length byte, message number, command byte, password-prefixed parameters and 0x05.
        /// Returns the bytes written, 0 when no transport is open, or -7 when the parameters cannot
        /// be encoded. Transport exceptions propagate to SendCmd.
        /// </summary>
        private int write(string cmd, string param)
        {
            // Fields are joined with ';' and nothing is escaped, so a ';' inside any text argument
            // becomes a field boundary.
            param = Password + ";" + param;
            // Slot 0 is a placeholder for the length byte, which is filled in once the body is
            // complete.
            byte[] b = new byte[1];
            do      //генерируем не повторяющийся номер сообщения
            {
                this.messageNumber = Convert.ToByte(rand.Next(96) + 32); //от 0x20 до 0x7F
            } while (this.messageNumber == this.previous);

            // The first frame compares against 0, which lies outside the drawn range, so any
            // number passes.
            this.previous = this.messageNumber;
            addByteToEndArr(this.messageNumber, ref b);
            // SendCmd has already formatted the command as two hex digits, which become one byte
            // here.
            addByteToEndArr(StringToByteArray(cmd), ref b);
            // Always true, since the password and ';' were prepended above.
            if (param.Length > 0)
            {
                try
                {
                    // Throws EncoderFallbackException for characters outside windows-1251, which
                    // the catch turns into -7.
                    byte[] tempArr = enc.GetBytes(param);
                    addByteToEndArr(tempArr, ref b);
                }
                catch (Exception e)
                {
                    e.ToString();
                    return (-7);
                }
            }
            byte conTerm = 0x05;
            byte conStart = 0x01;
            byte conEnd = 0x03;
            addByteToEndArr(conTerm, ref b);
            // The length counts the placeholder, message number, command, parameters and 0x05,
            // plus 32, and wraps as a byte. With the default password and no parameters the body
            // is 11 bytes, so the length byte is 43 (0x2B).
            byte lngth = (byte)(b.Length + 32);
            b[0] = lngth;
            // The checksum covers the finished body including the length byte, so b[0] must be set
            // first.
            byte[] crc = calcCRC(b);
            // The frame is the body length plus 6: the start byte, four checksum bytes and the end
            // byte.
            this.destination = new byte[1];
            this.destination[0] = conStart;
            addByteToEndArr(b, ref this.destination);
            addByteToEndArr(crc, ref this.destination);
            addByteToEndArr(conEnd, ref this.destination);
            int result;
            switch (tCon)
            {
                case typeConnect.SERIAL_CONNECT:
                    result = destination.Length;
                    // Can throw TimeoutException after the 500 ms write timeout. SendCmd maps that
                    // to -4.
                    serialPort.Write(destination, 0, result);
                    break;
                case typeConnect.LAN_CONNECT:
                    // Send returns the number of bytes the socket accepted.
                    result = this.sender.Send(this.destination);
                    break;
                default:
                    result = 0;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Polls the socket until data arrives or 5,000,000 ticks of 100 ns, which is 0.5 s, pass
        /// since the last activity. Data starting with byte 22 restarts the wait. Data starting
        /// with 21 returns -9, and anything else returns the count of that single Receive. A
        /// timeout after a 22 returns that read's count, which SendCmd then treats as a short
        /// reply.
        /// </summary>
        private int recvResponseLan(ref byte[] buffer)
        {
            int count = 0;
            long start = DateTime.Now.Ticks;
            byte nak = 21;
            byte syn = 22;
            while (true)
            {
                if (sender.Available > 0)
                {
                    // Sized to what is waiting now, so bytes that arrive later are not part of
                    // this reply.
                    buffer = new byte[sender.Available];
                    count = sender.Receive(buffer);
                    if (count > 0)
                    {
                        if (buffer[0] == nak)
                        {
                            count = -9;
                        }
                        // A reply marked -9 above also leaves here, since its first byte is 21,
                        // not 22.
                        if (buffer[0] != syn)
                        {
                            break;
                        }
                        start = DateTime.Now.Ticks;
                        continue;
                    }
                }
                if (DateTime.Now.Ticks - start > 5000000L)
                {
                    break;
                }
            }
            return count;
        }


        /// <summary>
        /// Same wait as the LAN version, with a 50 ms sleep between empty polls. A read counts as a
        /// keep-alive only when it is exactly one byte equal to 22, so a longer read starting with
        /// 22 is returned as the reply. A timeout returns 0, because count is reread from
        /// BytesToRead on each pass.
        /// </summary>
        private int recvResponseSerial(ref byte[] buffer)
        {
            int count = 0;
            long start = DateTime.Now.Ticks;
            byte nak = 21;
            byte syn = 22;
            while (true)
            {
                count = serialPort.BytesToRead;
                if (count > 0)
                {
                    buffer = new byte[count];
                    count = serialPort.Read(buffer, 0, count);
                    if (buffer[0] == nak)
                    {
                        count = -9;
                    }
                    if (count != 1 || buffer[0] != syn)
                    {
                        break;
                    }
                    start = DateTime.Now.Ticks;
                    continue;
                }
                if (DateTime.Now.Ticks - start > 5000000L)
                {
                    break;
                }
                if (count == 0)
                {
                    Thread.Sleep(50);
                }
            }
            return count;
        }

        /// <summary>
        /// Sends one command and parses the reply into dataErr, RetItem, numout and the six status
        /// bytes in ds. Returns 0 on success; otherwise the same negative value also stored in
        /// IOerr: -4 when writing throws, -7 on an encoding failure, -5 when reading throws, -1 on
        /// timeout or when nothing is connected, -9 for a reply starting with byte 21, and -100
        /// minus the length for a reply shorter than 17 bytes.
        /// </summary>
        public int SendCmd(int cmd, string param)
        {

            // Queued excise codes are dropped here. AddExcise calls must therefore directly
            // precede MakeExciseSaleEx, which reads the queue before calling this.
            if (this.ExciseList.Count > 0)
                this.ExciseList.Clear();

            // Gives two hex digits, so 0x64 becomes "64". Values above 0xFF give three digits and
            // fail in write.
            string comands = cmd.ToString("X2");
            byte[] buffer = new byte[1];
            int count = 0;
            try
            {
                count = this.write(comands, param);
            }
            catch
            {
                this.IOerr = -4;
                return this.IOerr;
            }
            if (count < 0)
            {
                this.IOerr = count;
                return this.IOerr;
            }
            try
            {
                switch (tCon)
                {
                    case typeConnect.SERIAL_CONNECT:
                        // The serial wait runs at most twice, so a silent device costs about 1 s.
                        // A -9 or any data ends it at once.
                        for (int i = 0; i < 2; i++)
                        {
                            count = this.recvResponseSerial(ref buffer);
                            if (count != 0)
                            {
                                break;
                            }
                        }
                        break;
                    case typeConnect.LAN_CONNECT:
                        count = this.recvResponseLan(ref buffer);
                        break;
                    default:
                        count = 0;
                        break;
                }
            }
            catch (Exception e)
            {
                e.ToString();
                this.IOerr = -5;
                return this.IOerr;
            }
            // Both "no transport open" and a timeout end as -1.
            if (count == 0)
            {
                count = -1;
            }
            if (count <= 0)
            {
                this.IOerr = count;
                // "FFFF" lets ReadError show the rejection. Every other failure leaves dataErr,
                // RetItem, numout and ds from the previous reply.
                if (count == -9)
                    this.dataErr = "FFFF";
                return this.IOerr;
            }
            // 17 is the 4 leading bytes plus the 13 trailing bytes around the text. For example,
            // count 12 gives -112.
            if (count < 17)
            {
                this.IOerr = -count - 100;
                return this.IOerr;
            }
            // The text runs from index 4 to 13 bytes before the end, so for count 30 it covers
            // indices 4 to 16. The decoder throws on bytes with no windows-1251 mapping, and
            // nothing here catches that exception.
            this.data = this.enc.GetString(buffer, 4, count - 4 - 13);
            this.dataxd = this.data;
            // For example, "0;12;AB" gives dataErr "0", numout 2 and RetItem {"12", "AB", ""}. A
            // trailing ';' adds an empty field that numout counts.
            this.RetItem = this.data.Split(';');
            this.dataErr = this.RetItem[0];
            this.numout = this.RetItem.Length - 1;
            for (int i = 0; i < this.numout; i++)
            {
                this.RetItem[i] = this.RetItem[i + 1];
            }
            // Blanks the slot left over by the shift. With a single-field reply numout is 0, and
            // this blank slot is all that remains.
            this.RetItem[this.numout] = "";
            // Status bytes sit at count-12 to count-7, for example indices 18 to 23 for count 30.
            // That is one byte after the end of the text.
            for (int i = 0; i < 6; i++)
            {
                this.ds[i] = buffer[count - 12 + i];
            }
            this.IOerr = 0;

            return 0;
        }

        /// <summary>
        /// Takes effect from the next frame that write builds.
        /// </summary>
        public bool SetPassword(string password)
        {
            this.Password = password;
            return true;
        }

        public bool SetIDDEV(string IDDEV)
        {
            return (true);
        }
        /// <summary>
        /// Whole text of the last parsed reply, error field included. It is null before any reply.
        /// </summary>
        public string ReadOutPars()
        {
            return this.dataxd;
        }

        /// <summary>
        /// Zero-based over the fields after the error field, and an index of numout or above
        /// returns null. Before any reply numout is 0, so every non-negative index returns null.
        /// </summary>
        public string ReadOutParsInd(int index)
        {
            if (index + 1 > this.numout)
            {
                return (null);
            }
            return this.RetItem[index];
        }

        /// <summary>
        /// The device's own error field. The bool wrappers do not check it, so true from them only
        /// means that a reply of at least 17 bytes was parsed.
        /// </summary>
        public string ReadError()
        {
            return this.dataErr;
        }
        /// <summary>
        /// offset must be 0 to 5. Other values throw IndexOutOfRangeException.
        /// </summary>
        public Byte ReadStatBytes(int offset)
        {
            return (this.ds[offset]);
        }

        public int ReadParamCount()
        {
            return (this.numout);
        }

        /// <summary>
        /// Like the bool command methods below, it returns true only when SendCmd returns 0. The
        /// code is then in GetIOerr and the reply is in the Read methods.
        /// </summary>
        public bool HardReboot()
        {
            this.sendCmdRes = this.SendCmd(0xF3, "");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        /// <summary>
        /// Date and time are sent as given, each followed by ';'.
        /// </summary>
        public bool SetDateTime(string date, string time)             //SET DATE AND TIME 0x20
        {
            string parameters;
            parameters = date + ";" + time + ";";
            this.sendCmdRes = this.SendCmd(0x20, parameters);
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool GetDateTime()    //GET DATE AND TIME 0x21
        {
            this.sendCmdRes = this.SendCmd(0x21, "");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool SetHeaderFooter(int num, string txt, int width)    //print header-footer 0x22
        {
            this.sendCmdRes = this.SendCmd(0x22, num.ToString() + ";" + txt + ";" + width.ToString() + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool GetHeaderFooter(int num)    //  simple header-footer read 0x23
        {
            this.sendCmdRes = this.SendCmd(0x23, num.ToString() + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool SetTaxes(int numtax, int typetax, string value, string name, int reffertax)
        {
            string parameters;
            parameters = numtax.ToString() + ";" + typetax.ToString() + ";" + value + ";" + name + ";" + reffertax.ToString() + ";";
            this.sendCmdRes = this.SendCmd(0x47, parameters);
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        /// <summary>
        /// Sends the same frame as GetTaxRate.
        /// </summary>
        public bool GetTaxes(int numtax)
        {
            string parameters;
            parameters = numtax.ToString() + ";";
            this.sendCmdRes = this.SendCmd(0x48, parameters);
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }

        /// <summary>
        /// Same command and field layout as QRInfo.
        /// </summary>
        public bool QRCodeInfo(int typcmd, String info) //ФУНКЦИЯ ЗАПИСИ ДАННЫХ В QR-КОД  0xE5
        {
            this.sendCmdRes = this.SendCmd(0xE5, typcmd.ToString() + ";" + info + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        /// <summary>
        /// Sends the same frame as ReadQRExt.
        /// </summary>
        public bool GetQRCodeInfo()         // ФУНКЦИЯ ЧТЕНИЯ ДАННЫХ В QR-КОД 0xE6
        {
            this.sendCmdRes = this.SendCmd(0xE6, "");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        /// <summary>
        /// modif is reduced to a flag: 0 sends "00" and any other value sends "01". For example,
        /// code 5, name "Tea", tax 1, numotd 2, modif 7 and izm "kg" send "5;Tea;1;2;01;kg;".
        /// </summary>
        public bool AddArticle(int code, string name, int tax, int numotd, int modif, string izm)     //0x24
        {
            string modificator;
            if (modif == 0)
            {
                modificator = "00;";
            }
            else
            {
                modificator = "01;";
            }
            this.sendCmdRes = this.SendCmd(0x24, code.ToString() + ";" + name + ";" + tax.ToString() + ";" + numotd.ToString() + ";" + modificator + izm + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        /// <summary>
        /// Same layout as AddArticle, with uktzed and barcode appended as two more fields, sent
        /// under 0x57.
        /// </summary>
        public bool AddArticleNew(int code, string name, int tax, int numotd, int modif, string izm, string uktzed, string barcode)     //0x57
        {
            string modificator;
            if (modif == 0)
            {
                modificator = "00;";
            }
            else
            {
                modificator = "01;";
            }
            this.sendCmdRes = this.SendCmd(0x57, code.ToString() + ";" + name + ";" + tax.ToString() + ";" + numotd.ToString() + ";" + modificator + izm + ";" + uktzed + ";" + barcode + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool ReadArticle(int code)     //0x37
        {
            this.sendCmdRes = this.SendCmd(0x37, code.ToString() + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        /// <summary>
        /// speed, contrast and widthart go out in decimal. The four middle values go out as
        /// unpadded upper-case hex, so docparam 255 is sent as "FF" and 10 as "A".
        /// </summary>
        public bool ProgRegParams(int speed, int contrast, int docparam, int extdocparam, int imopen, int imclos, int widthart)
        {

            string com = speed.ToString() + ";" + contrast.ToString() + ";";
            string com1 = docparam.ToString("X"); //преоброазовуем 10 в шестнадцатеричную
            com = com + com1;
            com = com + ";";

            com1 = extdocparam.ToString("X");
            com = com + com1;
            com = com + ";";

            com1 = imopen.ToString("X");
            com = com + com1;
            com = com + ";";

            com1 = imclos.ToString("X");
            com = com + com1;
            com = com + ";";

            com = com + widthart.ToString() + ";";

            this.sendCmdRes = this.SendCmd(0x27, com);
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        /// <summary>
        /// docparam is padded to four hex digits and its two halves are swapped, so 0x1A2 becomes
        /// "01A2" and then "A201". Five or more digits are not padded, and the first two move to
        /// the end, so 0x12345 becomes "34512". The next three fields are always "00".
        /// </summary>
        public bool ProgRegParamsNew(int speed, int contrast, int docparam, int widthart)     // 0x27
        {

            string com = speed.ToString() + ";" + contrast.ToString() + ";";
            string com1 = docparam.ToString("X"); //преоброазовуем 10 в шестнадцатеричную

            int numsig = com1.Length;
            switch (numsig)
            {
                case 1:
                    com1 = "000" + com1;
                    break;
                case 2:
                    com1 = "00" + com1;
                    break;
                case 3:
                    com1 = "0" + com1;
                    break;
            }
            com1 = com1.ToUpper();
            string com2 = com1.Substring(2);
            com2 = com2 + com1.Substring(0, 2);

            com = com + com2 + ";" + "00" + ";" + "00" + ";" + "00" + ";" + widthart.ToString() + ";";

            this.sendCmdRes = this.SendCmd(0x27, com);
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }

        public bool ReadRegParams()     ////0x28
        {
            this.sendCmdRes = this.SendCmd(0x28, "");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool PrepareLogo(int numline, string linecont)
        {
            this.sendCmdRes = this.SendCmd(0x29, numline.ToString() + ";" + linecont + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool SetPaswords(int numpsw, string psw)
        {
            this.sendCmdRes = this.SendCmd(0x2b, numpsw.ToString() + ";" + psw + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }

        public bool DeleteOperator(int numoper)      //0x2с
        {
            this.sendCmdRes = this.SendCmd(0x2c, numoper.ToString() + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }

        /// <summary>
        /// The sale, return and rest flags set bits 0x01, 0x02 and 0x80, sent as two hex digits.
        /// Sale plus rest gives "81", sale alone gives "01", and no flags gives "00".
        /// </summary>
        public bool WritePayment(int nump, string Name, Boolean EnblSale, Boolean EnblRet, Boolean EnblRest, Boolean EnblTerm)
        {
            int flags = 0;
            if (EnblSale)
                flags |= 0x01;
            if (EnblRet)
                flags |= 0x02;
            if (EnblRest)
                flags |= 0x80;

            string sFlags = flags.ToString("X");
            switch (sFlags.Length)
            {
                case 0:
                    sFlags = "00";
                    break;
                case 1:
                    sFlags = "0" + sFlags;
                    break;
            }

            this.sendCmdRes = this.SendCmd(0x2D, nump.ToString() + ";" + sFlags + ";" + Name + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool ReadPayment(int nump)   //0x2E
        {
            this.sendCmdRes = this.SendCmd(0x2E, nump.ToString() + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }

        public bool WriteOperator(int oper, string psw, string Name)
        {
            this.sendCmdRes = this.SendCmd(0x2f, oper.ToString() + ";" + psw + ";" + Name + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool ReadOperator(int oper)
        {
            this.sendCmdRes = this.SendCmd(0x30, oper.ToString() + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool SetLogo(int X, int Y)
        {
            this.sendCmdRes = this.SendCmd(0x31, X.ToString() + ";" + Y.ToString() + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }

        public bool WriteDept(int numd, string name)      //0x32
        {
            this.sendCmdRes = this.SendCmd(0x32, numd.ToString() + ";" + name + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }

        public bool ReadDept(int numd)      //0x33
        {
            this.sendCmdRes = this.SendCmd(0x33, numd.ToString() + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }

        public bool SetRefundRec(int mode, string message)       //0x38
        {
            this.sendCmdRes = this.SendCmd(0x38, mode.ToString() + ";" + message + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }

        public bool GetRefundRec()       //0x39
        {
            this.sendCmdRes = this.SendCmd(0x39, "");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }

        public bool SetCommentsPar(int par)      //0x3A
        {
            string spar = par.ToString("X");  //преобразуем 10 в шестнадцатирную
            // Keeps exactly two hex digits: 10 becomes "0A", and 0x1FF keeps its last two, "FF".
            if (spar.Length > 2)
                spar = spar.Substring(spar.Length - 2);
            else
                if (spar.Length == 1)
                spar = "0" + spar;
            this.sendCmdRes = this.SendCmd(0x3A, spar + ";");

            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }

        public bool ReadDateTimeSec()    //0x3B
        {
            this.sendCmdRes = this.SendCmd(0x3B, "");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }

        public bool GetFactoryNum()     //0x42
        {
            this.sendCmdRes = this.SendCmd(0x42, "");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }

        public bool GetFiscalNum()       //0x44
        {
            this.sendCmdRes = this.SendCmd(0x44, "");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }

        public bool GetPnIdNum()     //0x46
        {
            this.sendCmdRes = this.SendCmd(0x46, "");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }

        /// <summary>
        /// Sends the same frame as GetTaxes.
        /// </summary>
        public bool GetTaxRate(int taxnum)     //48H
        {
            this.sendCmdRes = this.SendCmd(0x48, taxnum.ToString() + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool GetIDDEV()     //4CH
        {
            this.sendCmdRes = this.SendCmd(0x4C, "");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }

        public bool GetIDDEVmbsam()     //4DH
        {
            this.sendCmdRes = this.SendCmd(0x4D, "");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }

        public bool OpenNonFiscRec()     //60H
        {
            this.sendCmdRes = this.SendCmd(0x60, "");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool PrintText(string txt)     //61 Печать строки в нефискальном чеке
        {
            this.sendCmdRes = this.SendCmd(0x61, txt + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        /// <summary>
        /// OpenFiscRecNew sends the same command with a fourth, print field.
        /// </summary>
        public bool OpenFiscRec(int numoper, int numecr, int rcptype)     ////63H  запрос(открытие) чека с параметрами
        {
            this.sendCmdRes = this.SendCmd(0x63, numoper.ToString() + ";" + numecr.ToString() + ";" + rcptype.ToString() + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool OpenFiscRecNew(int numoper, int numecr, int rcptype, int print)     ////63H  запрос(открытие) чека с параметрами и признаком печати
        {
            this.sendCmdRes = this.SendCmd(0x63, numoper.ToString() + ";" + numecr.ToString() + ";" + rcptype.ToString() + ";" + print.ToString() + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        /// <summary>
        /// numBlock is followed by an empty field, so 3 sends "3;;".
        /// </summary>
        public bool GetReceiptStrings(int numBlock)     ////6C  чтение строк чека STAND-ALONE
        {
            this.sendCmdRes = this.SendCmd(0x6C, numBlock.ToString() + ";;");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }

        /// <summary>
        /// quant and price are strings sent unchanged, so their number format is up to the caller.
        /// </summary>
        public bool SellArticle(int code, string quant, string price)     //0x64  продажа товара
        {
            this.sendCmdRes = this.SendCmd(0x64, code.ToString() + ";" + quant + ";" + price + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }

        public bool CloseReceipt(int display)     //0x65      //закрытие чека
        {
            this.sendCmdRes = this.SendCmd(0x65, display.ToString() + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }

        public bool Payment(int typepay, string Summa)     //0x67  способ оплаты чека
        {
            this.sendCmdRes = this.SendCmd(0x67, typepay.ToString() + ";" + Summa + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }

        public bool DiscPercentItem(string discount)     //0x68 - скидка\наценка на позицию  %
        {
            this.sendCmdRes = this.SendCmd(0x68, discount + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }

        public bool DiscAbsolutItem(string discount)     //0x69 - скидка\наценка на позицию  сумма
        {
            this.sendCmdRes = this.SendCmd(0x69, discount + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }

        public bool Cancelation(int type)     //0x6B  аннулирование
        {
            this.sendCmdRes = this.SendCmd(0x6B, type.ToString() + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool PrintTotal(int display)     //0x6D        //промежуточный итог
        {
            this.sendCmdRes = this.SendCmd(0x6D, display.ToString() + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool ServiceInOut1(int oper, string summa)     //0x6E  обмен денег
        {
            this.sendCmdRes = this.SendCmd(0x6E, oper.ToString() + ";" + summa + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool SelectDept(int dept)     //0x70
        {
            this.sendCmdRes = this.SendCmd(0x70, dept.ToString() + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        /// <summary>
        /// humanread becomes 1 or 0 in the fourth field.
        /// </summary>
        public bool PrintBarCode(int Height, int Width, int typecode, bool humanread, string barcode)     //0x71      //print barcode 64 байта
        {
            int rd;
            if (humanread)
                rd = 1;
            else
                rd = 0;
            this.sendCmdRes = this.SendCmd(0x71, Height.ToString() + ";" + Width.ToString() + ";" + typecode.ToString() + ";" + rd.ToString() + ";" + barcode + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool DiscPercentSbTot(string discount)     //0x73 - скидка\наценка на подытог  %
        {
            this.sendCmdRes = this.SendCmd(0x73, discount + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }

        public bool DiscAbsolutSbTot(string discount)     //0x74 - скидка\наценка на подытог  сумма
        {
            this.sendCmdRes = this.SendCmd(0x74, discount + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }

        public bool DiscPercentTaxGrp(string discount)     //0x75 - скидка\наценка на налоговую группу  %
        {
            this.sendCmdRes = this.SendCmd(0x75, discount + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }

        public bool DiscAbsolutTaxGrp(string discount)     //0x76 - скидка\наценка на налоговую группу  сумма
        {
            this.sendCmdRes = this.SendCmd(0x76, discount + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }

        public bool ServiceInOut2(int codeval, string summa)     //0x77  служебные функции с валютой
        {
            this.sendCmdRes = this.SendCmd(0x77, codeval.ToString() + ";" + summa + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool PaymentByCard(int typeval, string summa, string transcode)    //0x78  Оплата по карте       
        {
            this.sendCmdRes = this.SendCmd(0x78, typeval.ToString() + ";" + summa + ";" + transcode + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }

        public bool ChangeProtokol(int typeprot)   //0x51 смена протокола
        {
            this.sendCmdRes = this.SendCmd(0x51, typeprot.ToString() + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }

        public bool GetVersionInfo()   //0x80 версия протокола
        {
            this.sendCmdRes = this.SendCmd(0x80, "");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool DisplayOut(int func, int pos, string txt)   //0x81 печать на дисплее
        {
            this.sendCmdRes = this.SendCmd(0x81, func.ToString() + ";" + pos.ToString() + ";" + txt + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }

        public bool Beep(int melody)    //0x82 звуковой сигнал
        {
            this.sendCmdRes = this.SendCmd(0x82, melody.ToString() + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }

        public bool OpenDrawer()    //0x83 открытие денежного ящика
        {
            this.sendCmdRes = this.SendCmd(0x83, "");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool PrintServiceReport(int numrep)      //0x84 печать сервисного протокола 
        {
            this.sendCmdRes = this.SendCmd(0x84, numrep.ToString() + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool SkipRows(int numrows)       //0x85 протяжка бумаги  
        {
            this.sendCmdRes = this.SendCmd(0x85, numrows.ToString() + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool CutReceipt()      //0x86 обрезка чека  
        {
            this.sendCmdRes = this.SendCmd(0x86, "");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool SetServiceCounter(int numparam, int value)      //0x88 запрос установка значений служебного счетчика
        {
            this.sendCmdRes = this.SendCmd(0x88, numparam.ToString() + ";" + value.ToString() + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool GetServiceCounter(int numparam)      //0x89 запрос чтения значений служебного счетчика
        {
            this.sendCmdRes = this.SendCmd(0x89, numparam.ToString() + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool GetResourceInfo()      //0xA0 запрос стостояния ресурса 
        {
            this.sendCmdRes = this.SendCmd(0xA0, "");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        /// <summary>
        /// Returns the command's result: 0 on success, otherwise the negative error that GetIOerr
        /// also gives.
        /// </summary>
        public int PrintDayReport(int typerep) //0xA1 запрос Х отчета
        { this.sendCmdRes = this.SendCmd(0xA1, typerep.ToString() + ";"); return this.sendCmdRes; }
        /// <summary>
        /// Both dates are sent unchanged, followed by repsize in decimal.
        /// </summary>
        public bool PrintPeriodicReportByDate(string data1, string data2, int repsize)   //0xA2 запрос перидического отчета по датам
        {
            this.sendCmdRes = this.SendCmd(0xA2, data1 + ";" + data2 + ";" + repsize.ToString() + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool PrintPeriodicReportByNum(int num1, int num2, int repsize)    //0xA3  запрос перидического отчета по Z-отчетам
        {
            this.sendCmdRes = this.SendCmd(0xA3, num1.ToString() + ";" + num2.ToString() + ";" + repsize.ToString() + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool ReportBySoldItem(int mincode, int maxcode)    //0xA4  Отчет о продажах по кодам товаров
        {
            this.sendCmdRes = this.SendCmd(0xA4, mincode.ToString() + ";" + maxcode.ToString() + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        /// <summary>
        /// The two trailing fields are always 0, so typecode 2 sends "2;0;0;".
        /// </summary>
        public bool PrintAdditionalReport(int typecode)   //0xA6  дополнительнные отчеты
        {
            this.sendCmdRes = this.SendCmd(0xA6, typecode.ToString() + ";0;0;");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool OutputDocsInElectCopy(int typedoc, int nurec, int fragm)    //0xA7  запрос вывода документа в виде электронной копии
        {
            this.sendCmdRes = this.SendCmd(0xA7, typedoc.ToString() + ";" + nurec.ToString() + ";" + fragm.ToString() + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool DaySums(int source, int index, int modificator)     //0xE0  Суточные суммы
        {
            this.sendCmdRes = this.SendCmd(0xE0, source.ToString() + ";" + index.ToString() + ";" + modificator.ToString() + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool ReceiptsSums(int source, int index)  //0xE1  Суммы по типам чеков
        {
            this.sendCmdRes = this.SendCmd(0xE1, source.ToString() + ";" + index.ToString() + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool DayCounters(int index)  //0xE2  Счётчики
        {
            this.sendCmdRes = this.SendCmd(0xE2, index.ToString() + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool ModemReport(int print)   //0xEA   Запрос вывода (печати) Сигнального отчета модема
        {
            this.sendCmdRes = this.SendCmd(0xEA, print.ToString() + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool PrintCopyFiscRec(int nummin, int nummax)      //0xEB  Запрос вывода (печати) копии фискального чека
        {
            this.sendCmdRes = this.SendCmd(0xEB, nummin.ToString() + ";" + nummax.ToString() + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool PrintReportsInOutDocs(int dayshift)  //0xEC  Запрос вывода (печати) отчета по обменам документов
        {
            this.sendCmdRes = this.SendCmd(0xEC, dayshift.ToString() + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool PrintZRepSrvInOut(int nummin, int nummax, int mode)     //0xEF  Запрос вывода (печати) Z-отчета(STAND-ALONE) / сервисного документа обмена (ON-LINE)
        {
            this.sendCmdRes = this.SendCmd(0xEF, nummin.ToString() + ";" + nummax.ToString() + ";" + mode.ToString() + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        /// <summary>
        /// A null or empty string becomes an empty field between the separators.
        /// </summary>
        public bool PrintNonFiscalString(string str1, string str2, string str3, string str4)      //0xD2  Печать пятистрочного нефискального документа на кассе
        {
            this.sendCmdRes = this.SendCmd(0xD2, str1 + ";" + str2 + ";" + str3 + ";" + str4 + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        /// <summary>
        /// hexData is sent as text, not converted to bytes, so it is encoded like any other
        /// parameter.
        /// </summary>
        public bool LoadImage(int numLine, string hexData)  //0xD3  Загрузка в эту версию ККМ строки графического изображения
        {
            this.sendCmdRes = this.SendCmd(0xD3, numLine.ToString() + ";" + hexData + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        /// <summary>
        /// Returns fixed text and sends nothing to the device.
        /// </summary>
        public string GetLibraryInfo()       //Информация о библиотеке
        {
            return "GalriNex for UART on MS .NET(C#) ver.1.4 09.08.2021, Example Devices ©";

        }
        /// <summary>
        /// Returns 0 before the first command, since IOerr starts at its default.
        /// </summary>
        public int GetIOerr()
        {
            return (this.IOerr);
        }
        /// <summary>
        /// A countPass of 0 or less leaves its field empty, so 1, 2, 0, "x" sends "1;2;;x;".
        /// </summary>
        public bool TicketParams(int typeMessage, int typeTicket, int countPass, string str)  //0x72  Запрос печати билета
        {
            string param5 = "";
            if (countPass > 0)
                param5 = countPass.ToString();
            this.sendCmdRes = this.SendCmd(0x72, typeMessage.ToString() + ";" + typeTicket.ToString() + ";" + param5 + ";" + str + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool GetCommandParams(int reqtype)   //0x5e проверка параметров команд
        {
            this.sendCmdRes = this.SendCmd(0x5e, reqtype.ToString() + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }


        /// <summary>
        /// Always sends six excise fields, empty ones included. MakeExciseSaleEx sends only as many
        /// as were queued.
        /// </summary>
        public bool MakeExciseSale(int code, string quant, string price, string exc1, string exc2, string exc3, string exc4, string exc5, string exc6)     //0x7C  продажа с акцизом
        {

            this.sendCmdRes = this.SendCmd(0x7C, code.ToString() + ";" + quant + ";" + price + ";" + exc1 + ";" + exc2 + ";" + exc3 + ";" + exc4 + ";" + exc5 + ";" + exc6 + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }

        /// <summary>
        /// Accepts exactly ten characters: four Latin capitals A to Z, then six that Char.IsDigit
        /// accepts, for example "ABCD123456". Char.IsDigit is true for any Unicode decimal digit,
        /// not only 0 to 9.
        /// </summary>
        private bool IsExciseFormat(string exc)
        {
            if (exc.Length == 10)
            {
                for (int i = 0; i < exc.Length; i++)
                {
                    if (!((i < 4 && exc[i] >= 'A' && exc[i] <= 'Z') || (i >= 4 && Char.IsDigit(exc[i]))))
                        return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns -1 for a bad format, -2 once 11 codes are queued, and otherwise the new count
        /// from 1 to 11. Duplicate codes are accepted. The queue lasts only until the next SendCmd,
        /// whichever command that sends.
        /// </summary>
        public int AddExcise(string exc)
        {
            if (!IsExciseFormat(exc))  // формат акциза неправильный
                return -1;

            if (this.ExciseList.Count >= 11)  // формат количество УИАК больше 11
                return -2;

            this.ExciseList.Add(exc);
            return this.ExciseList.Count;
        }

        /// <summary>
        /// Appends each queued code as its own field, so two codes give
        /// "code;quant;price;ABCD123456;EFGH654321;". The queue is emptied before sending, so the
        /// codes are gone even when the send fails.
        /// </summary>
        public bool MakeExciseSaleEx(int code, string quant, string price)     //0x7C  продажа с акцизом через запись АУИАК
        {

            string comand = code.ToString() + ";" + quant + ";" + price + ";";
            foreach (var p in this.ExciseList)
                comand = comand + p + ";";
            this.ExciseList.Clear();

            this.sendCmdRes = this.SendCmd(0x7C, comand);

            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }

        /// <summary>
        /// Sends eleven fields in parameter order. A null refsign throws at ToString before
        /// anything is sent, while a null in any other string argument becomes an empty field.
        /// </summary>
        public bool MakeElektrPayment(int vid, string sumop, string komis, string idorgeq, string idpu,
                                                        string eltypplat, string platsys, string kodauto, string kodtr, string nazvplatop, string refsign)     //0x7B  оплата с эл регистр
        {

            this.sendCmdRes = this.SendCmd(0x7B, vid.ToString() + ";" + sumop + ";" + komis + ";" + idorgeq + ";" + idpu + ";" + eltypplat + ";" +
                                                platsys + ";" + kodauto + ";" + kodtr + ";" + nazvplatop + ";" + refsign.ToString() + ";");

            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }

        /// <summary>
        /// PayCash3 sends the same command without the leading numop field.
        /// </summary>
        public bool PayCash2(int numop, string sumvip, string komis, string idorgeq, string idpu,
                                                        string eltypplat, string platsys, string kodauto, string kodtr)     //0x7A  оплата наличными с разбивкой
        {

            this.sendCmdRes = this.SendCmd(0x7A, numop.ToString() + ";" + sumvip + ";" + komis + ";" + idorgeq + ";" + idpu + ";" + eltypplat + ";" +
                                                platsys + ";" + kodauto + ";" + kodtr + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }

        public bool PayCash3(string sumvip, string komis, string idorgeq, string idpu,
                                                        string eltypplat, string platsys, string kodauto, string kodtr)     //0x7A  оплата наличными с разбивкой
        {

            this.sendCmdRes = this.SendCmd(0x7A, sumvip + ";" + komis + ";" + idorgeq + ";" + idpu + ";" + eltypplat + ";" +
                                                platsys + ";" + kodauto + ";" + kodtr + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }

        /// <summary>
        /// Sent through SendCmd over whichever transport is open. It does not touch the socket
        /// directly.
        /// </summary>
        public bool TestTCPconn()     // 0x97 тест проверки связи с сервером приглашений
        {
            this.sendCmdRes = this.SendCmd(0x97, "");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool ReadArticulCod(int code)     //0x59  чтение данных об артикуле по коду
        {
            this.sendCmdRes = this.SendCmd(0x59, code.ToString() + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }


        /// <summary>
        /// The text goes first and the size second.
        /// </summary>
        public bool PrintQRcode(string code, int size)     // 0xE4 печать кюар кода
        {
            this.sendCmdRes = this.SendCmd(0xE4, code + ";" + size.ToString() + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool QRInfo(int oper, string data)     // 0xE5 запись данных в кюар код
        {
            this.sendCmdRes = this.SendCmd(0xE5, oper.ToString() + ";" + data + ";");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
        public bool ReadQRExt()     // 0xE6  чтение данных из кюар кода 
        {
            this.sendCmdRes = this.SendCmd(0xE6, "");
            if (this.sendCmdRes != 0)
                return (false);
            return (true);
        }
    }
}
