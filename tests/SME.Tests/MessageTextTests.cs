/*
 * Checks two error-text lookups: the UI helper's description, and the error table's lookup of a
 * service error code. The helper gives table text for the codes it maps and wraps the system's own
 * message in newlines for other codes.
 */
using SMEStrings;
using SMEUICommon;
using Xunit;

namespace SME.Tests
{
    // Every screen, cmdlet and report reads its text through the string tables.
    public class MessageTextTests
    {
        [Fact]
        public void HelperDescribesMappedCodesAndWrapsSystemTextForOthers()
        {
            Assert.Equal("SnapManager initialization failed. The specified server is not running, or the server name is incorrect.", SMHelper.SMErrorHandler.GetErrorDescription(1722));
            // For this code the test fixes only the wrapping (two leading newlines, one trailing)
            // and that some text lies between, not the wording.
            string other = SMHelper.SMErrorHandler.GetErrorDescription(5);
            Assert.StartsWith("\n\n", other);
            Assert.EndsWith("\n", other);
            Assert.True(other.Trim().Length > 0);
        }

        [Fact]
        public void ErrorCodeIsDescribedFromTheErrorTable()
        {
            // unchecked lets the constant, whose top bit is set, convert to a negative int, which
            // is the type the lookup takes.
            Assert.Equal("SnapManager error: Backup failed initialization.", SmeErrors.GetErrorDescription(unchecked((int)0xC004139E)));
        }
    }
}
