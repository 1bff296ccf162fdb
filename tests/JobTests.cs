/*
 * Each test opens a new Elvavex connection to one Register process shared by the whole class and
 * checks the parameter text that a call sent, read back from the echoed reply. Together they pin
 * down how calls turn arguments into ';'-ended fields: some numbers in decimal, some in hex, flags
 * as a byte or a digit, and a zero sometimes as an empty field. The excise tests also cover the
 * list of codes an Elvavex holds until a sale sends it.
 */
using Xunit;

namespace GalriNex.Tests
{
    /// <summary>
    /// One test for each group of the library's jobs, through the stand-in register, which echoes
    /// the text it received behind "0000;".
    /// </summary>
    public class JobTests : IClassFixture<Register>
    {
        /// <summary>
        /// xUnit makes this fixture once for the class and disposes it after the last test, so
        /// every test here shares one register process and port.
        /// </summary>
        readonly Register register;

        public JobTests(Register register)
        {
            this.register = register;
        }

        Elvavex Connected()
        {
            Elvavex e = new Elvavex();
            Assert.True(e.LanConnect("127.0.0.1", register.Port));
            return e;
        }

        /// <summary>
        /// The parameters the register received behind the default password.
        /// </summary>
        static string Received(Elvavex e)
        {
            // The reply starts with the register's "0000;" and then the default password "000000;"
            // that goes in front of every frame; the rest is what the call sent.
            Assert.StartsWith("0000;000000;", e.ReadOutPars());
            return e.ReadOutPars().Substring("0000;000000;".Length);
        }

        [Fact]
        public void ProgrammingFormatsItsFields()
        {
            Elvavex e = Connected();
            Assert.True(e.AddArticle(12, "Хліб", 1, 2, 5, "шт"));
            // The fifth argument is not sent as given: 5 becomes "01" and 0 becomes "00".
            Assert.Equal("12;Хліб;1;2;01;шт;", Received(e));
            Assert.True(e.AddArticleNew(12, "Хліб", 1, 2, 0, "шт", "1905", "482"));
            Assert.Equal("12;Хліб;1;2;00;шт;1905;482;", Received(e));
            Assert.True(e.WritePayment(3, "Картка", true, false, true, true));
            // The four flags go as one two-digit hex byte: true, false, true, true gives 81, and
            // false, true, false, false gives 02.
            Assert.Equal("3;81;Картка;", Received(e));
            Assert.True(e.WritePayment(4, "Борг", false, true, false, false));
            Assert.Equal("4;02;Борг;", Received(e));
            // Only the low byte goes, as two hex digits: 0x1AB sends AB and 5 sends 05.
            Assert.True(e.SetCommentsPar(0x1AB));
            Assert.Equal("AB;", Received(e));
            Assert.True(e.SetCommentsPar(5));
            Assert.Equal("05;", Received(e));
            Assert.True(e.ProgRegParams(9600, 3, 26, 255, 10, 11, 32));
            // 9600, 3 and 32 stay decimal, while 26, 255, 10 and 11 go as unpadded hex: 1A, FF, A
            // and B.
            Assert.Equal("9600;3;1A;FF;A;B;32;", Received(e));
            Assert.True(e.ProgRegParamsNew(9600, 3, 0x0312, 32));
            // The third value goes low byte first, so 0x0312 gives 1203 and 0x1A gives 1A00,
            // followed by three fixed 00 fields.
            Assert.Equal("9600;3;1203;00;00;00;32;", Received(e));
            Assert.True(e.ProgRegParamsNew(9600, 3, 0x1A, 32));
            Assert.Equal("9600;3;1A00;00;00;00;32;", Received(e));
            Assert.True(e.TicketParams(1, 2, 0, "Київ"));
            // A third argument of 0 leaves its field empty; 4 is sent as 4.
            Assert.Equal("1;2;;Київ;", Received(e));
            Assert.True(e.TicketParams(1, 2, 4, "Київ"));
            Assert.Equal("1;2;4;Київ;", Received(e));
        }

        [Fact]
        public void ReadingAsksForWhatItReads()
        {
            Elvavex e = Connected();
            Assert.True(e.ReadArticle(12));
            Assert.Equal("12;", Received(e));
            Assert.True(e.GetReceiptStrings(3));
            // GetReceiptStrings adds an empty field after the count, and GetDateTime sends no
            // parameters.
            Assert.Equal("3;;", Received(e));
            Assert.True(e.GetDateTime());
            Assert.Equal("", Received(e));
        }

        [Fact]
        public void ReceiptFromOpenToClose()
        {
            Elvavex e = Connected();
            Assert.True(e.OpenFiscRec(1, 1, 0));
            Assert.Equal("1;1;0;", Received(e));
            Assert.True(e.SellArticle(12, "2.000", "15.50"));
            Assert.Equal("12;2.000;15.50;", Received(e));
            Assert.True(e.DiscPercentItem("-5.00"));
            Assert.Equal("-5.00;", Received(e));
            Assert.True(e.PrintBarCode(80, 2, 5, true, "4820000000000"));
            // The bool goes as the digit 1 or 0.
            Assert.Equal("80;2;5;1;4820000000000;", Received(e));
            Assert.True(e.PrintBarCode(80, 2, 5, false, "4820000000000"));
            Assert.Equal("80;2;5;0;4820000000000;", Received(e));
            Assert.True(e.PrintTotal(1));
            Assert.Equal("1;", Received(e));
            Assert.True(e.Payment(0, "29.45"));
            Assert.Equal("0;29.45;", Received(e));
            Assert.True(e.QRInfo(2, "t=20261214"));
            Assert.Equal("2;t=20261214;", Received(e));
            Assert.True(e.CloseReceipt(1));
            Assert.Equal("1;", Received(e));
        }

        [Fact]
        public void AddExciseKeepsElevenCodesOfFourCapitalsAndSixDigits()
        {
            Elvavex e = new Elvavex();
            // No connection is needed: an accepted code returns how many codes are now held, a
            // code that is not four capitals and six digits returns -1, and a twelfth code returns
            // -2.
            Assert.Equal(1, e.AddExcise("ABCD123456"));
            Assert.Equal(-1, e.AddExcise("abcd123456"));
            Assert.Equal(-1, e.AddExcise("ABCD12345"));
            for (int i = 2; i <= 11; i++)
                Assert.Equal(i, e.AddExcise("ZZZZ00000" + (i % 10)));
            Assert.Equal(-2, e.AddExcise("ABCD999999"));
        }

        [Fact]
        public void ExciseSaleSendsTheStoredCodesOnce()
        {
            Elvavex e = Connected();
            Assert.Equal(1, e.AddExcise("ABCD123456"));
            Assert.Equal(2, e.AddExcise("EFGH654321"));
            Assert.True(e.MakeExciseSaleEx(7, "1.000", "99.00"));
            // The held codes follow the sale's own fields, and the sale empties the list, so the
            // second sale sends none.
            Assert.Equal("7;1.000;99.00;ABCD123456;EFGH654321;", Received(e));
            Assert.True(e.MakeExciseSaleEx(7, "1.000", "99.00"));
            Assert.Equal("7;1.000;99.00;", Received(e));
        }

        [Fact]
        public void ReportsReachTheRegisterAndGiveItsResult()
        {
            Elvavex e = Connected();
            // PrintDayReport returns an int, 0 when the register answers and -1 further down when
            // it says nothing.
            Assert.Equal(0, e.PrintDayReport(1));
            Assert.Equal("1;", Received(e));
            Assert.True(e.PrintPeriodicReportByDate("01.12.26", "14.12.26", 1));
            Assert.Equal("01.12.26;14.12.26;1;", Received(e));
            Assert.True(e.PrintAdditionalReport(2));
            // Two zero fields are sent after the report number.
            Assert.Equal("2;0;0;", Received(e));

            Elvavex silent = new Elvavex();
            Assert.True(silent.LanConnect("127.0.0.1", Register.Misbehaving(null)));
            Assert.Equal(-1, silent.PrintDayReport(1));
        }

        [Fact]
        public void ServiceCommandsReachTheRegister()
        {
            Elvavex e = Connected();
            Assert.True(e.DisplayOut(1, 0, "Дякуємо"));
            Assert.Equal("1;0;Дякуємо;", Received(e));
            Assert.True(e.Beep(2));
            Assert.Equal("2;", Received(e));
        }

        [Fact]
        public void SetPasswordGoesInFrontOfEveryFrame()
        {
            Elvavex e = Connected();
            Assert.True(e.SetPassword("123456"));
            Assert.True(e.Beep(1));
            // For frames after SetPassword, the new password takes the place of 000000 in front of
            // the parameters.
            Assert.Equal("0000;123456;1;", e.ReadOutPars());
        }
    }
}
