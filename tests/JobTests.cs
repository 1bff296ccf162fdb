using GalriNex;
using Xunit;

namespace GalriNex.Tests
{
    public class JobTests
    {
        [Fact]
        public void AddExciseKeepsCodesOfFourCapitalsAndSixDigits()
        {
            Elvavex e = new Elvavex();
            Assert.Equal(1, e.AddExcise("ABCD123456"));
            Assert.Equal(-1, e.AddExcise("abcd123456"));
            Assert.Equal(-1, e.AddExcise("ABCD12345"));
            Assert.Equal(2, e.AddExcise("ZZZZ000000"));
        }
    }
}
