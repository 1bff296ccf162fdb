/*
 * Runs Elvavex over real sockets and a pty: a Register process that answers each frame with
 * "0000;" plus the text it received, a socat serial bridge to it, endpoints with nothing
 * listening, and one-shot listeners that send a chosen reply. Each test checks a call's result and
 * then the accessors that read the last reply or error.
 */
using Xunit;

namespace GalriNex.Tests
{
    public class ConnectionTests
    {
        [Fact]
        public void TcpReplyIsReadFieldByField()
        {
            using (Register r = new Register())
            {
                Elvavex e = new Elvavex();
                Assert.True(e.LanConnect("127.0.0.1", r.Port));
                // The default password "000000;" goes in front of the parameters, so the echo is
                // "0000;000000;a;bc;d;".
                Assert.Equal(0, e.SendCmd(0x61, "a;bc;d;"));
                Assert.Equal("0000;000000;a;bc;d;", e.ReadOutPars());
                Assert.Equal("0000", e.ReadError());
                // Fields count from after the error code: "000000", "a", "bc", "d" and the empty
                // text after the last ";" are indexes 0 to 4, and index 5 gives null.
                Assert.Equal(5, e.ReadParamCount());
                Assert.Equal("000000", e.ReadOutParsInd(0));
                Assert.Equal("bc", e.ReadOutParsInd(2));
                Assert.Equal("", e.ReadOutParsInd(4));
                Assert.Null(e.ReadOutParsInd(5));
                // These are the first and last of the six status bytes that RegisterStub puts in
                // every reply.
                Assert.Equal(0x80, e.ReadStatBytes(0));
                Assert.Equal(0x85, e.ReadStatBytes(5));
                Assert.Equal(0, e.GetIOerr());
                Assert.True(e.LanDisConnect());
            }
        }

        [Fact]
        public void SerialLineCarriesCyrillicBothWays()
        {
            using (Register r = new Register(true))
            {
                Elvavex e = new Elvavex();
                Assert.True(e.OpenPort(r.Tty, 9600));
                Assert.True(e.AddArticle(7, "Молоко пастеризоване", 1, 2, 0, "л"));
                Assert.Equal("0000;000000;7;Молоко пастеризоване;1;2;00;л;", e.ReadOutPars());
                Assert.True(e.ClosePort());
            }
        }

        [Fact]
        public void ConnectingToWhatIsNotThereFails()
        {
            Elvavex e = new Elvavex();
            Assert.False(e.LanConnect("not an address", 4000));
            Assert.False(e.LanConnect("127.0.0.1", Register.FreePort()));
            Assert.False(e.GetDateTime());
            Assert.Equal(-1, e.GetIOerr());
            Assert.False(e.OpenPort("/nonexistent/ttyS9", 9600));
        }

        [Fact]
        public void MisbehavingRegisterGivesItsError()
        {
            Elvavex e = new Elvavex();
            Assert.True(e.LanConnect("127.0.0.1", Register.Misbehaving(null)));
            Assert.False(e.GetDateTime());
            Assert.Equal(-1, e.GetIOerr());

            // A lone byte 21 is the register's answer to a bad checksum; the call returns -9 and
            // ReadError then gives "FFFF".
            e.LanConnect("127.0.0.1", Register.Misbehaving(new byte[] { 21 }));
            Assert.Equal(-9, e.SendCmd(0x21, ""));
            Assert.Equal("FFFF", e.ReadError());

            // This reply stops after the 0x04 that ends its data, with no status bytes, 0x05,
            // checksum or closing 0x03.
            e.LanConnect("127.0.0.1", Register.Misbehaving(new byte[] { 1, 42, 32, 0x21, 0x30, 0x30, 0x30, 0x30, 0x3B, 4 }));
            Assert.Equal(-110, e.SendCmd(0x21, ""));
        }

        [Fact]
        public void TextThatWindows1251CannotHoldIsNotSent()
        {
            using (Register r = new Register())
            {
                Elvavex e = new Elvavex();
                e.LanConnect("127.0.0.1", r.Port);
                Assert.False(e.PrintText("价格"));
                Assert.Equal(-7, e.GetIOerr());
            }
        }
    }
}
