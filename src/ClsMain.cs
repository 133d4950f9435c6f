/*
 * Holds the application's shared settings and helpers: registry values under a per-application
 * key, license and demo state, POP3 and autoresponder options, GSM modem setup, and reads and
 * writes of a SQLite config table. Nearly all state lives in static fields behind instance
 * properties, so every ClsMain instance sees the same values. sqliteConnection must be assigned
 * before any database helper runs, because each query opens a fresh connection from its connection
 * string. getConfigs fills the POP3, modem and wait settings from that table, and
 * setModemProperties then applies the modem settings to gsmDevice and opens its port.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Text.RegularExpressions;
using lcgsmSMSLib;

using VBCrypt;

namespace Email2SMS
{
    /// <summary>
    /// Almost every member catches its own exceptions and returns a neutral value such as false, 0,
    /// an empty string or null. Callers therefore cannot tell a failure apart from a missing entry.
    /// </summary>
    class ClsMain
    {
        /// <summary>
        /// Static like the other backing fields, so one value is shared across all instances; only
        /// _subkey and regkey are per instance.
        /// </summary>
        private static XtremeCommandBars.CommandBarControl _xtremecommandbarcontrol;
        private static SQLiteConnection _sqliteconnection;
        private static GSMSMS _gsmDevice;
        private static string[] _comports;

        /// <summary>
        /// Base path under the chosen hive; subKey appends the braced assembly GUID to it to form
        /// the application's own key.
        /// </summary>
        private string _subkey = @"Software\Microsoft\Active Setup\Installed Components\";
        /// <summary>
        /// Defaults to HKEY_CURRENT_USER; setting baseRegistryKey redirects every registry helper
        /// below to another hive.
        /// </summary>
        private RegistryKey regkey = Registry.CurrentUser;

        public string subKey
        {
            get { return _subkey + getGuid(); }
        }

        public RegistryKey baseRegistryKey
        {
            get { return regkey; }
            set { regkey = value; }
        }

        /// <summary>
        /// Reads the GuidAttribute from the entry assembly and returns it uppercased in braces. If
        /// the attribute is absent or the read throws, guid stays Guid.Empty and that value is
        /// formatted the same way.
        /// </summary>
        public string getGuid()
        {
            Guid guid = Guid.Empty;
            try
            {
                //Get GUID from entry assembly
                object[] customAttributes = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(GuidAttribute), true);
                if (customAttributes.Length > 0)
                {
                    guid = new Guid(((GuidAttribute)customAttributes[0]).Value);
                }
            }
            catch
            {
            }
            finally { }
            return "{" + guid.ToString().ToUpper() + "}";
        }

        /// <summary>
        /// Returns String.Empty when the subkey does not exist or the value is not a string, since
        /// the cast then throws. A missing value name gives null, because RegistryKey.GetValue
        /// returns null for an unknown name.
        /// </summary>
        public string readKey(string keyname)
        {
            RegistryKey sk1 = baseRegistryKey.OpenSubKey(subKey);

            if (sk1 == null)
            {
                return String.Empty;
            }
            else
            {
                try
                {
                    // The handle opened above is released in the finally block on both the success
                    // and the failure path.
                    return (string)sk1.GetValue(keyname);
                }
                catch
                {
                    return String.Empty;
                }
                finally { sk1.Close(); }
            }
        }

        /// <summary>
        /// CreateSubKey opens the key or creates it first, so the first write also creates the
        /// application's key. Any exception, for example a denied access, gives false.
        /// </summary>
        public bool writeKey(string keyname, object value)
        {
            try
            {
                RegistryKey rk = baseRegistryKey;
                using (RegistryKey sk1 = rk.CreateSubKey(subKey))
                    sk1.SetValue(keyname, value);
                return true;
            }
            catch
            {
                return false;
            }
            finally { }
        }

        /// <summary>
        /// CreateSubKey also creates the key if it is absent. DeleteValue throws when the named
        /// value does not exist, so deleting a missing value returns false rather than true.
        /// </summary>
        public bool deleteKey(string keyname)
        {
            try
            {
                RegistryKey rk = baseRegistryKey;
                using (RegistryKey sk1 = rk.CreateSubKey(subKey))
                    if (sk1 == null)
                        return true;
                    else
                        sk1.DeleteValue(keyname);
                return true;
            }
            catch
            {
                return false;
            }
            finally { }
        }

        /// <summary>
        /// Opens the key only to test whether it exists, and closes that handle before deleting the
        /// tree. A key that is already absent counts as success.
        /// </summary>
        public bool deleteSubKeyTree()
        {
            try
            {
                RegistryKey rk = baseRegistryKey;
                RegistryKey sk1 = rk.OpenSubKey(subKey);
                if (sk1 != null)
                {
                    sk1.Close();
                    rk.DeleteSubKeyTree(subKey);
                }

                return true;
            }
            catch
            {
                return false;
            }
            finally { }
        }

        /// <summary>
        /// Returns 0 both when the key is missing and when the read fails.
        /// </summary>
        public int subKeyCount()
        {
            try
            {
                RegistryKey rk = baseRegistryKey;
                using (RegistryKey sk1 = rk.OpenSubKey(subKey))
                    if (sk1 != null)
                    {
                        return sk1.SubKeyCount;
                    }

                return 0;
            }
            catch
            {
                return 0;
            }
            finally { }
        }

        /// <summary>
        /// Same contract as subKeyCount, but it counts the values stored directly in the key.
        /// </summary>
        public int valueCount()
        {
            try
            {
                RegistryKey rk = baseRegistryKey;
                using (RegistryKey sk1 = rk.OpenSubKey(subKey))
                    if (sk1 != null)
                    {
                        return sk1.ValueCount;
                    }
                return 0;
            }
            catch
            {
                return 0;
            }
            finally { }
        }

        /// <summary>
        /// The license and demo fields below are plain shared storage; only isLicensed and the
        /// demoExpired setter add logic.
        /// </summary>
        private static string _flicensename = string.Empty;
        private static string _flicensekey = string.Empty;
        private static string _licensename = string.Empty;
        private static string _licensekey = string.Empty;
        private static string _xlicensekey = string.Empty;
        private static string _actuallicensekey = string.Empty;
        private static bool _demoversion = false;
        private static bool _demoexpired = false;
        private static string _lastdemodate = string.Empty;

        /// <summary>
        /// True only when both arguments are non-empty and match the stored licenseName and
        /// xlicenseKey exactly, comparing case-sensitively. The stored licenseKey and
        /// actuallicenseKey take no part in the comparison.
        /// </summary>
        public bool isLicensed(string licensename, string licensekey)
        {
            bool ret = false;
            try
            {
                if(licensename != string.Empty && licensekey != string.Empty)
                {
                    if(licensename == this.licenseName && licensekey == this.xlicenseKey)
                    {
                        ret = true;
                    }
                }
            }
            catch { }
            finally { }
            return ret;
        }

        public string field_licenseName
        {
            get { return _flicensename; }
            set { _flicensename = value; }
        }
        
        public string licenseName
        {
            get { return _licensename; }
            set { _licensename = value; }
        }

        public string field_licenseKey
        {
            get { return _flicensekey; }
            set { _flicensekey = value; }
        }

        public string xlicenseKey
        {
            get { return _xlicensekey; }
            set { _xlicensekey = value; }
        }

        public string licenseKey
        {
            get { return _licensekey; }
            set { _licensekey = value; }
        }

        public string actuallicenseKey
        {
            get { return _actuallicensekey; }
            set { _actuallicensekey = value; }
        }

        public bool demoVersion
        {
            get { return _demoversion; }
            set { _demoversion = value; }
        }

        public bool demoExpired
        {
            get { return _demoexpired; }
            // Setting true also writes the running product version to the "Version" registry
            // value; setting false writes nothing.
            set { _demoexpired = value; if (value)writeKey("Version", System.Windows.Forms.Application.ProductVersion); }
        }
        public string lastDemoDate
        {
            get { return _lastdemodate; }
            set { _lastdemodate = value; }
        }

        public XtremeCommandBars.CommandBarControl rssControl
        {
            get { return _xtremecommandbarcontrol; }
            set { _xtremecommandbarcontrol = value; }
        }
        
        public SQLiteConnection sqliteConnection
        {
            get { return _sqliteconnection; }
            set { _sqliteconnection = value; }
        }
        
        /// <summary>
        /// Returns true when the character is neither a digit nor a control character. For example
        /// '5' and backspace give false, and 'a' gives true.
        /// </summary>
        public bool isNumber(char keychar)
        {
            return !Char.IsNumber(keychar) && !Char.IsControl(keychar);
        }
        
        public void Message(string p)
        {
            MessageBox.Show(p, "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        
        /// <summary>
        /// Returns DialogResult.Yes or DialogResult.No from a modal Yes/No box.
        /// </summary>
        public DialogResult Confirmation(string p)
        {
            DialogResult result;
            result = MessageBox.Show(p, "Please Confirm",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            return result;
        }
        
        private static string _pop3servername = string.Empty;
        /// <summary>
        /// The port defaults to 110 until getConfigs loads a stored value.
        /// </summary>
        private static int _pop3serverport = 110;
        private static bool _pop3usessl = false;
        private static string _pop3username = string.Empty;
        private static string _pop3userpassword = string.Empty;
        private static bool _pop3spa = false;
        private static bool _pop3activate = false;
        
        public string pop3ServerName
        {
            get { return _pop3servername; }
            set { _pop3servername = value; }
        }
        
        public int pop3ServerPort
        {
            get { return _pop3serverport; }
            set { _pop3serverport = value; }
        }
        
        public bool pop3SSL
        {
            get { return _pop3usessl; }
            set { _pop3usessl = value; }
        }
        
        public string pop3Username
        {
            get { return _pop3username; }
            set { _pop3username = value; }
        }
        
        public string pop3Password
        {
            get { return _pop3userpassword; }
            set { _pop3userpassword = value; }
        }
        
        public bool pop3SPA
        {
            get { return _pop3spa; }
            set { _pop3spa = value; }
        }

        public bool pop3Activate
        {
            get { return _pop3activate; }
            set { _pop3activate = value; }
        }
        
        private static string _autorespondersubject = string.Empty;
        private static string _autoresponderbody = string.Empty;
        private static bool _autoresponderIsText = false;
        private static bool _autoresponderIsHTML = false;
        private static bool _autoresponderdeleteemail = false;
        private static string _autoresponderforwardto = string.Empty;
        private static bool _autoresponderactivate = false;
        
        public string autoresponderSubject
        {
            get { return _autorespondersubject; }
            set { _autorespondersubject = value; }
        }
        
        public string autoresponderBody
        {
            get { return _autoresponderbody; }
            set { _autoresponderbody = value; }
        }

        public bool autoresponderIsText
        {
            get { return _autoresponderIsText; }
            set { _autoresponderIsText = value; }
        }

        public bool autoresponderIsHTML
        {
            get { return _autoresponderIsHTML; }
            set { _autoresponderIsHTML = value; }
        }

        public bool autoresponderDeleteEmail
        {
            get { return _autoresponderdeleteemail; }
            set { _autoresponderdeleteemail = value; }
        }
        
        public string autoresponderForwardto
        {
            get { return _autoresponderforwardto; }
            set { _autoresponderforwardto = value; }
        }

        public bool autoresponderActivate
        {
            get { return _autoresponderactivate; }
            set { _autoresponderactivate = value; }
        }
        
        /// <summary>
        /// The modem parameters are a comma-separated pair of port name and baud rate, which
        /// setModemProperties parses.
        /// </summary>
        private static string _gsmmodemparams = string.Empty;
        private static string _smsc = string.Empty;
        private static bool _gsmdeviceconnected = false;
        
        public GSMSMS gsmDevice
        {
            get { return _gsmDevice; }
            set { _gsmDevice = value; }
        }
        
        public string gsmModemParameters
        {
            get { return _gsmmodemparams; }
            set { _gsmmodemparams = value; }
        }
        
        public string gsmSMSC
        {
            get { return _smsc; }
            set { _smsc = value; }
        }
     
        public bool gsmDeviceConnected
        {
            get { return _gsmdeviceconnected; }
            set { _gsmdeviceconnected = value; }
        }
        
        public string[] comPorts
        {
            get { return _comports; }
            set { _comports = value; }
        }

        /// <summary>
        /// Seconds value passed to the modem as SMSInterval. It defaults to 5 and is replaced by
        /// the "Wait sec" config entry.
        /// </summary>
        private static int _waitsec = 5;
        private static bool _activatesms = false;
        
        public int waitSec
        {
            get { return _waitsec; }
            set { _waitsec = value; }
        }
        
        public bool activateSMS
        {
            get { return _activatesms; }
            set { _activatesms = value; }
        }

        /// <summary>
        /// Maps a numeric result code to text. Codes 1001–1023 cover network and SIM conditions,
        /// 0–12 modem and serial-port conditions, 2001–2004 inbox operations and 3001–3002 push
        /// messages. Code 1023 includes the number itself in the text. Any code not listed returns
        /// "Succeed", the same text as 0.
        /// </summary>
        public string getSMSErrorDescription(int errorcode)
        {
            string ret = string.Empty;
            switch(errorcode)
            {
                case 1023:
                    ret = "+CMS Error: " + errorcode;
                    break;
                case 1022:
                    ret = "Unknown error occured while sending message";
                    break;
                case 1021:
                    ret = "Network timeout occured";
                    break;
                case 1020:
                    ret = "Network service not found";
                    break;
                case 1019:
                    ret = "Unknown SMSC address";
                    break;
                case 1018:
                    ret = "SIM PUK2 required";
                    break;
                case 1017:
                    ret = "SIM PIN2 required";
                    break;
                case 1016:
                    ret = "SIM PUK required";
                    break;
                case 1015:
                    ret = "SIM is busy";
                    break;
                case 1014:
                    ret = "SIM failure";
                    break;
                case 1013:
                    ret = "SIM PIN required";
                    break;
                case 1012:
                    ret = "SIM not inserted";
                    break;
                case 1011:
                    ret = "Invalid PDU mode parameter";
                    break;
                case 1010:
                    ret = "Operation not supported";
                    break;
                case 1009:
                    ret = "Operation not allowed";
                    break;
                case 1008:
                    ret = "Modem faillure";
                    break;
                case 1007:
                    ret = "Network is unable to provide requested SMS";
                    break;
                case 1006:
                    ret = "SMS cannot be sent because high traffic";
                    break;
                case 1005:
                    ret = "Temporary Network faillure";
                    break;
                case 1004:
                    ret = "Network out of order";
                    break;
                case 1003:
                    ret = "Destination cannot be reached";
                    break;
                case 1002:
                    ret = "Network operator has forbidden SMS transactions";
                    break;
                case 1001:
                    ret = "Destination no unassigned";
                    break;
                case 0:
                    ret = "Succeed";
                    break;
                case 1:
                    ret = "Modem failed";
                    break;
                case 2:
                    ret = "Serial port unavailable";
                    break;
                case 3:
                    ret = "Cannot send command to serial port";
                    break;
                case 4:
                    ret = "Modem does not support PDU mode";
                    break;
                case 5:
                    ret = "Cannot retrieve SMSC information";
                    break;
                case 6:
                    ret = "Modem not found";
                    break;
                case 7:
                    ret = "Modem does not support GSM commands";
                    break;
                case 8:
                    ret = "Cannot set PDU length";
                    break;
                case 9:
                    ret = "Cannot retrieve battery charge level";
                    break;
                case 10:
                    ret = "PIN cannot blank";
                    break;
                case 11:
                    ret = "Cannot retrieve PIN status";
                    break;
                case 12:
                    ret = "Incorrect PIN";
                    break;
                case 2001:
                    ret = "Cannot retrieve messages from Inbox memory";
                    break;
                case 2002:
                    ret = "Cannot set inbox message memory";
                    break;
                case 2003:
                    ret = "Cannot delete the specified message";
                    break;
                case 2004:
                    ret = "Invalid ReadType parameter for ReadInbox";
                    break;
                case 3001:
                    ret = "Push Message text is required";
                    break;
                case 3002:
                    ret = "Push URL is required";
                    break;
                default:
                    ret = "Succeed";
                    break;
            }
            return ret;
        }
        
        /// <summary>
        /// Parses gsmModemParameters and configures gsmDevice, then opens the port. For example
        /// "COM3,9600" gives port COM3 at 9600 baud. A string without a comma returns at once and
        /// leaves gsmDeviceConnected unchanged. gsmDevice must already be assigned, because a null
        /// device throws and is swallowed.
        /// </summary>
        public void setModemProperties()
        {
            try
            {
                if(this.gsmModemParameters.IndexOf(",") < 0)
                    return;
                string[] split = this.stringtoArray(this.gsmModemParameters, ",");
                string COM = split[0];
                string speed = split[1];
                // Cleared before any device call, so a failure anywhere below leaves the
                // connection flag false.
                this.gsmDeviceConnected = false;
                gsmDevice.License("Sample Licensee", "YOUR-LICENSE-KEY", "PROFESSIONAL-DISTRIBUTION");
                bool licenced;
                licenced = gsmDevice.IsLicensed;
                gsmDevice.COMPort = COM;
                // A speed that is not numeric throws FormatException, and the general catch below
                // absorbs it.
                gsmDevice.BaudRate = Convert.ToInt32(speed);
                // The port is fixed at 8 data bits, no parity, one stop bit and no flow control;
                // only the port name and baud rate come from the settings.
                gsmDevice.Parity = "N";
                gsmDevice.DataBits = 8;
                gsmDevice.StopBits = "1";
                gsmDevice.FlowControl = 0;
                gsmDevice.CharEncoding = 7;
                gsmDevice.InboxConcatenate = false;
                gsmDevice.Concatenate = false;
                // The interval between messages comes from waitSec, so getConfigs must run first
                // for the stored value to take effect.
                gsmDevice.SMSInterval = this.waitSec;
                gsmDevice.SMSRetry = 5;
                gsmDevice.Timeout = 30;
                bool portOpened = gsmDevice.OpenCOMPort();
                // SMSC and signal strength are read only after OpenCOMPort. The connected flag is
                // stored last, so an exception in these reads leaves it false.
                string smsc = gsmDevice.SMSC;
                int signalstrength = gsmDevice.SignalStrength;
                this.gsmSMSC = smsc;
                this.gsmDeviceConnected = portOpened;
            }
            catch(InvalidCastException){}
            catch(NullReferenceException){}
            catch(Exception){}
            finally{}
        }

        /// <summary>
        /// Errors while closing, including a null gsmDevice, are swallowed.
        /// </summary>
        public void closeCOMPort()
        {
            try
            {
                gsmDevice.CloseCOMPort();
            }
            catch {}
            finally{}
        }

        /// <summary>
        /// Replaces comPorts with the device's list and probes each port with a timeout argument of
        /// 500. A port counts when the probe returns a non-empty string. An exception partway
        /// through ends the loop and returns the count so far.
        /// </summary>
        public int detectCOM()
        {
            int count = 0;
            try
            {
                this.comPorts = gsmDevice.GetAvailableCOMPorts();
                for (int i = 0; i < this.comPorts.Length; i++)
                {
                    // Pumps pending window messages between probes so the UI keeps repainting
                    // during a scan of several ports.
                    Application.DoEvents();
                    string servicecenter = gsmDevice.DetectModem(this.comPorts[i], 500);
                    if (!String.IsNullOrEmpty(servicecenter))
                    {
                        count++;
                    }                 
                }
            
            }
            catch { }
            finally {}
            
            return count;
        }

        private static bool _permitemail= true;
        private static bool _preventemail = false;
        
        public bool isPermitEmail
        {
            get { return _permitemail; }
            set { _permitemail = value; }
        }
        
        public bool isPreventEmail
        {
            get { return _preventemail; }
            set { _preventemail = value; }
        }
        
        /// <summary>
        /// Loads the settings in the order written. Missing rows come back as String.Empty, and
        /// Convert.ToInt32 and Convert.ToBoolean throw on an empty string. A missing "POP3 Port",
        /// for example, therefore stops loading at that line and leaves every later property at its
        /// previous value.
        /// </summary>
        public void getConfigs()
        {
            try
            {
                this.pop3ServerName = getConfigValue("POP3 Server");
                this.pop3ServerPort = Convert.ToInt32(getConfigValue("POP3 Port"));
                this.pop3SSL = Convert.ToBoolean(getConfigValue("POP3 SSL"));
                this.pop3Username = getConfigValue("POP3 Username");
                this.pop3Password = getConfigValue("POP3 Password");
                this.pop3SPA = Convert.ToBoolean(getConfigValue("POP3 SPA"));
                this.pop3Activate = Convert.ToBoolean(getConfigValue("POP3 Activate"));
                this.gsmModemParameters = getConfigValue("Modem Parameters");
                this.gsmSMSC = getConfigValue("SMSC");
                this.waitSec = Convert.ToInt32(getConfigValue("Wait sec"));
                this.isPermitEmail = Convert.ToBoolean(getConfigValue("Permit"));
                this.isPreventEmail = Convert.ToBoolean(getConfigValue("Prevent"));
            }
            catch { }
            finally {}
        }
        
        /// <summary>
        /// The lookup key is encrypted with a fixed keyword as hex and matched against the stored
        /// key column, and the stored value is decrypted the same way. The result is String.Empty
        /// when there is no row or when a database error occurs.
        /// </summary>
        private string getConfigValue(string key)
        {
            string retvalue = string.Empty;
            string _xkey = string.Empty;

            ClsCrypt crypt = new ClsCrypt();
            crypt.Keyword = "YOUR-CONFIG-KEYWORD";
            crypt.AsHex = true;
            crypt.Encrypt(key, ref _xkey);
            
            try
            {
                string query = "select * from config where key = @key";
                // Uses a new connection built from the shared connection's string, so
                // sqliteConnection must be set or the call throws and falls through to
                // String.Empty.
                using (SQLiteCommand cmd = new SQLiteCommand(query, new System.Data.SQLite.SQLiteConnection(sqliteConnection.ConnectionString)))
                {
                    cmd.Parameters.AddWithValue("@key", _xkey ?? string.Empty);
                    try
                    {
                        cmd.Connection.Open();
                        using (SQLiteDataReader dr = cmd.ExecuteReader())
                        {
                            if (dr.Read())
                            {
                                string value = dr.GetString(dr.GetOrdinal("value"));
                                // Decrypt fills this object by reference, and the cast below
                                // assumes it comes back as a string.
                                object d = string.Empty;
                                crypt.Decrypt(value, ref d);
                                retvalue = (string)d;
                            }
                        }
                    }
                    catch (System.Data.SQLite.SQLiteException)
                    {
                    }
                    finally { if (cmd.Connection.State == System.Data.ConnectionState.Open) cmd.Connection.Close(); }
                }
            }
            catch { }
            finally {}

            return retvalue;
        }
        
        /// <summary>
        /// Unlike getConfigValue, this version matches the key as given and returns the stored
        /// value without decrypting it.
        /// </summary>
        public string getConfigLicenseValue(string key)
        {
            string retvalue = string.Empty;
            try
            {
                string query = "select * from config where key = @key";
                using (SQLiteCommand cmd = new SQLiteCommand(query, new System.Data.SQLite.SQLiteConnection(sqliteConnection.ConnectionString)))
                {
                    cmd.Parameters.AddWithValue("@key", key ?? string.Empty);
                    try
                    {
                        cmd.Connection.Open();
                        using (SQLiteDataReader dr = cmd.ExecuteReader())
                        {
                            if (dr.Read())
                            {
                                retvalue = dr.GetString(dr.GetOrdinal("value"));
                            }
                        }
                    }
                    catch (System.Data.SQLite.SQLiteException)
                    {
                    }
                    finally { if (cmd.Connection.State == System.Data.ConnectionState.Open) cmd.Connection.Close(); }
                }
            }
            catch { }
            finally {}
            return retvalue;
        }
        
        /// <summary>
        /// Both out values come from raw config rows: the licensee name from the row keyed by
        /// pubkey, and the second value from the "CDate" row. Missing rows give String.Empty.
        /// </summary>
        public void getLicenseInfo(string pubkey, ref string licensename, ref string cdate)
        {
            try
            {
                licensename = getConfigLicenseValue(pubkey);
                cdate = getConfigLicenseValue("CDate");
            }
            catch { }
            finally {}
        }

        /// <summary>
        /// Inserts or updates the row keyed by field_licenseKey. The result is true even when the
        /// SQL itself fails, because addConfig and updateConfig swallow their errors.
        /// </summary>
        public bool setLicenseInfo(string licensekey)
        {
            bool ret = false;
            try
            {
                if (!isConfig(this.field_licenseKey))
                    addConfig(this.field_licenseKey, licensekey);
                else updateConfig(this.field_licenseKey, licensekey);
                ret = true;
            }
            catch { }
            finally { }
            return ret;
        }
        
        /// <summary>
        /// Any failure, such as a duplicate key or a missing table, is silently ignored, so callers
        /// cannot detect it.
        /// </summary>
        public void addConfig(string key, string value)
        {
            try
            {
               string query = "insert into config (key,value) values (@key, @value)";
               using (SQLiteCommand cmd = new SQLiteCommand(query, new System.Data.SQLite.SQLiteConnection(sqliteConnection.ConnectionString)))
               { 
                   cmd.Parameters.AddWithValue("@key", key ?? string.Empty);
                   cmd.Parameters.AddWithValue("@value", value ?? string.Empty);
                   try
                   {
                       cmd.Connection.Open();
                       cmd.ExecuteNonQuery();
                   }
                   catch (System.Data.SQLite.SQLiteException)
                   { 
                   }
                   finally { if (cmd.Connection.State == System.Data.ConnectionState.Open) cmd.Connection.Close(); }
               }
            }
            catch (Exception) { }
            finally {}
        }

        /// <summary>
        /// An update for a key with no row changes nothing and reports nothing, which is why
        /// setLicenseInfo checks isConfig first.
        /// </summary>
        public void updateConfig(string key, string value)
        { 
            try
            {
               string query = "update config set value = @value where key = @key";
               using (SQLiteCommand cmd = new SQLiteCommand(query, new System.Data.SQLite.SQLiteConnection(sqliteConnection.ConnectionString)))
               { 
                   cmd.Parameters.AddWithValue("@value", value ?? string.Empty);
                   cmd.Parameters.AddWithValue("@key", key ?? string.Empty);
                   try
                   {
                       cmd.Connection.Open();
                       cmd.ExecuteNonQuery();
                   }
                   catch (System.Data.SQLite.SQLiteException)
                   { 
                   }
                   finally { if (cmd.Connection.State == System.Data.ConnectionState.Open) cmd.Connection.Close(); }
               }
            }
            catch (Exception) { }
            finally {}
        }

        /// <summary>
        /// True when at least one config row has exactly this key; a database error gives false.
        /// </summary>
        public bool isConfig(string key)
        {
            bool ret = false;
            try
            {
               string query = "select * from config where key = @key";
               using (SQLiteCommand cmd = new SQLiteCommand(query, new System.Data.SQLite.SQLiteConnection(sqliteConnection.ConnectionString)))
               { 
                   cmd.Parameters.AddWithValue("@key", key ?? string.Empty);
                   try
                   {
                       cmd.Connection.Open();
                       using (SQLiteDataReader dr = cmd.ExecuteReader())
                       {
                           ret = dr.Read();
                       }
                   }
                   catch (System.Data.SQLite.SQLiteException)
                   {
                   }
                   finally { if (cmd.Connection.State == System.Data.ConnectionState.Open) cmd.Connection.Close(); }
               }
            }
            catch { }
            finally {}
            return ret;
        }
        
        /// <summary>
        /// True when the email table holds a row whose email equals the argument under the column's
        /// collation. No normalisation is applied, so surrounding spaces prevent a match.
        /// </summary>
        public bool isAuthorization(string email)
        {
            bool ret = false;
            try
            {
               string query = "select * from email where email = @email";
               using (SQLiteCommand cmd = new SQLiteCommand(query, new System.Data.SQLite.SQLiteConnection(sqliteConnection.ConnectionString)))
               { 
                   cmd.Parameters.AddWithValue("@email", email ?? string.Empty);
                   try
                   {
                       cmd.Connection.Open();
                       using (SQLiteDataReader dr = cmd.ExecuteReader())
                       {
                           ret = dr.Read();
                       }
                   }
                   catch (System.Data.SQLite.SQLiteException)
                   {
                   }
                   finally { if (cmd.Connection.State == System.Data.ConnectionState.Open) cmd.Connection.Close(); }
               }
            }
            catch { }
            finally {}
            return ret;
        }

        public bool isFolderExists(string p)
        {
            bool ret = false;
            try
            {
                // Directory.Exists already returns false on bad paths, so the try block only
                // guards against unexpected failures.
                if (Directory.Exists(p)) ret = true;
            }
            catch {}
            finally { }
            return ret;
        }
        
        public bool isFileExists(string p)
        {
            bool ret = false;
            try
            {
                if (File.Exists(p)) ret = true;
            }
            catch { }
            finally { }
            return ret;
        }
        
        /// <summary>
        /// Returns false both when the file does not exist and when the delete fails, for example
        /// on a locked file.
        /// </summary>
        public bool fileDelete(string p)
        {
            bool ret = false;
            try
            {
                if (File.Exists(p))
                {
                    File.Delete(p);
                    ret = true;
                }
            }
            catch { }
            finally { }
            return ret;
        }
        
        /// <summary>
        /// Returns the whole file as text, or String.Empty on any error, so an unreadable file
        /// looks the same as an empty one.
        /// </summary>
        public string readFile(string filename)
        {
            string ret = string.Empty;
            try
            {
               using (StreamReader sr = new StreamReader(filename))
               {
                    ret = sr.ReadToEnd();
                    sr.Close();
               }
            }
            catch {}
            finally {}
            return ret;
        }
        
        public bool isEmail(string inputEmail)
        { 
            string strRegex = @"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}" 
                + @"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\." 
                + @")+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$"; 
            Regex re = new Regex(strRegex); 
            if (re.IsMatch(inputEmail)) 
                return (true); 
            else 
                return (false); 
        } 
        
        /// <summary>
        /// Each character of the separator splits on its own, so ", " splits on commas and on
        /// spaces alike. A null input returns null.
        /// </summary>
        public string[] stringtoArray(string vstring, string vseparator)
        {
            string[] result = null;
            try
            {
                result = vstring.Split(vseparator.ToCharArray());
            }
            catch { }
            finally { }
            return result;
        }

        #region Date and Time

        public string getCurrentDate()
        {
            // The result is yyyy-MM-dd, for example 2024-03-05.
            return string.Format("{0:yyyy-MM-dd}", DateTime.Today);
        }

        public string getCurrentTime()
        {
            // 24-hour clock with minutes, for example 14:07.
            return string.Format("{0:HH:mm}", DateTime.Now);
        }

        /// <summary>
        /// Formats the date without its time and parses it back, giving the same day at midnight.
        /// The parse uses the current culture.
        /// </summary>
        public DateTime getDate_YYYYMMDD(DateTime cdate)
        {
            return Convert.ToDateTime(string.Format("{0:yyyy-MM-dd}", cdate));
        }

        public string get_YYYYMMDD(DateTime cdate)
        {
            return string.Format("{0:yyyy-MM-dd}", cdate);
        }

        public string getDateFormat(DateTime cdate)
        {
            // MMM produces the month's abbreviated name in the current culture, so the text varies
            // with regional settings.
            return string.Format("{0:dd-MMM-yyyy}", cdate);
        }

        public string getTimeFormat(DateTime ctime)
        {
            return string.Format("{0:HH:mm}", ctime);
        }

        public string getCurrentSystemDateTime()
        {
            // Joins today's date in the dd-MMM-yyyy form and the current time in HH:mm, separated
            // by a single space.
            return string.Format("{0:dd-MMM-yyyy}", DateTime.Today) + " " + string.Format("{0:HH:mm}", DateTime.Now);
        }

        #endregion

        #region Toolbar

        /// <summary>
        /// Shared flags for the toolbar commands. Being static, a value set through one instance is
        /// visible through every other.
        /// </summary>
        private static bool _refreshCmd = false;
        private static bool _saveCmd = false;
        private static bool _deleteCmd = false;
        private static bool _closeallCmd = false;
        
        public bool refreshCmd
        {
            get { return _refreshCmd; }
            set { _refreshCmd = value; }
        }

        public bool saveCmd
        {
            get { return _saveCmd; }
            set { _saveCmd = value; }
        }

        public bool deleteCmd
        {
            get { return _deleteCmd; }
            set { _deleteCmd = value; }
        }

        public bool closeallCmd
        {
            get { return _closeallCmd; }
            set { _closeallCmd = value; }
        }

        #endregion
        
    }
}
