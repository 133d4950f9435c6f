/*
 * Calls ClsMain rules directly, without the main form. It covers how getConfigs treats an
 * unconvertible value, what setModemProperties needs, how license and registry values are stored,
 * and what isEmail and isLicensed accept.
 */
using Xunit;

namespace Email2SMS.Tests
{
    public class RuleTests
    {
        private readonly ClsMain clsMain = new ClsMain();

        [Fact]
        public void GetConfigsStopsAtTheFirstValueThatFailsToConvert()
        {
            App.Reset(null);
            App.Store("POP3 Server", "pop.example.com");
            // "pop" cannot become a port number, so getConfigs stops there. The server, read
            // before it, is set, while the username, read after it, keeps "earlier".
            App.Store("POP3 Port", "pop");
            App.Store("POP3 Username", "user");
            clsMain.pop3Username = "earlier";

            clsMain.getConfigs();

            Assert.Equal("pop.example.com", clsMain.pop3ServerName);
            Assert.Equal("earlier", clsMain.pop3Username);
        }

        [Fact]
        public void SetModemPropertiesNeedsAPortAndANumericBaudRate()
        {
            App.Reset("COM3");
            clsMain.gsmDevice = new lcgsmSMSLib.GSMSMS();
            clsMain.gsmDeviceConnected = true;

            // With no comma there is no baud rate, so no port is set and COMPort stays null.
            clsMain.gsmModemParameters = "COM3";
            clsMain.setModemProperties();
            Assert.Null(clsMain.gsmDevice.COMPort);

            // A non-numeric baud rate leaves the interval at 0 and marks the device as not
            // connected.
            clsMain.gsmModemParameters = "COM3,fast";
            clsMain.setModemProperties();
            Assert.Equal(0, clsMain.gsmDevice.SMSInterval);
            Assert.False(clsMain.gsmDeviceConnected);
        }

        [Fact]
        public void SetLicenseInfoInsertsThenUpdates()
        {
            App.Reset(null);
            clsMain.field_licenseKey = "License";

            // The second call updates the row the first one inserted.
            Assert.True(clsMain.setLicenseInfo("first"));
            Assert.True(clsMain.setLicenseInfo("second"));

            Assert.Equal("second", clsMain.getConfigLicenseValue("License"));
            Assert.Equal(1, App.Sql("select count(*) from config"));
        }

        [Fact]
        public void RegistryValuesAreWrittenReadAndDeleted()
        {
            Assert.True(clsMain.deleteSubKeyTree());
            // With the key tree gone, a read gives an empty string. Once the key exists, a missing
            // value reads as null.
            Assert.Equal(string.Empty, clsMain.readKey("Name"));

            Assert.True(clsMain.writeKey("Name", "value"));
            Assert.Equal("value", clsMain.readKey("Name"));
            Assert.Null(clsMain.readKey("Other"));
            Assert.Equal(1, clsMain.valueCount());

            Assert.True(clsMain.deleteKey("Name"));
            Assert.False(clsMain.deleteKey("Name"));
            Assert.True(clsMain.deleteSubKeyTree());
            Assert.Equal(0, clsMain.valueCount());
        }

        [Fact]
        public void IsEmailTakesHostNamesAndBracketedAddresses()
        {
            // A dotted host name or a bracketed IPv4 address passes. A host with no dot, or a
            // space in the local part, fails.
            Assert.True(clsMain.isEmail("first.last@mail.example.com"));
            Assert.True(clsMain.isEmail("user@[192.168.0.1]"));
            Assert.False(clsMain.isEmail("user@localhost"));
            Assert.False(clsMain.isEmail("first last@example.com"));
        }

        [Fact]
        public void IsLicensedNeedsBothStoredValuesExactly()
        {
            clsMain.licenseName = "Name";
            clsMain.xlicenseKey = "KEY";
            try
            {
                Assert.True(clsMain.isLicensed("Name", "KEY"));
                // Matching is exact, case included, and stored empty values license nothing, not
                // even empty input.
                Assert.False(clsMain.isLicensed("name", "KEY"));
                clsMain.licenseName = clsMain.xlicenseKey = string.Empty;
                Assert.False(clsMain.isLicensed(string.Empty, string.Empty));
            }
            finally
            {
                clsMain.licenseName = clsMain.xlicenseKey = string.Empty;
            }
        }
    }
}
