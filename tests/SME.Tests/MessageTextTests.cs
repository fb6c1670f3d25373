using SMEStrings;
using SMEUICommon;
using Xunit;

namespace SME.Tests
{
    // Every screen, cmdlet and report reads its text through the string tables.
    public class MessageTextTests
    {
        [Fact]
        public void FormattedTextCarriesTheCallersArguments()
        {
            string text = string.Format(StringTable.GetString("CON_SMESERVICEPROXY_INITIALIZEFSRS_14"), "boom");
            Assert.Equal("Initialize FSR service channel failed: boom", text);
        }

        [Fact]
        public void ErrorCodeIsDescribedFromTheErrorTable()
        {
            Assert.Equal("SnapManager error: Backup failed initialization.", SmeErrors.GetErrorDescription(unchecked((int)0xC004139E)));
        }
    }
}
