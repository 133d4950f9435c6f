// Stand-in for the lcgsmSMSLib GSM modem library and its modem: no modem or serial device is
// reachable here. It simulates one modem at the port named by the environment variable
// GSMSMS_MODEM_PORT, whose SIM gives the service-centre number in GSMSMS_MODEM_SMSC; without them
// no modem answers. IsLicensed is always false.
using System;
using System.IO.Ports;
using System.Linq;

namespace lcgsmSMSLib
{
    public class GSMSMS
    {
        private bool _open;

        public string LogPath { get; set; }
        public string COMPort { get; set; }
        public int BaudRate { get; set; }
        public string Parity { get; set; }
        public int DataBits { get; set; }
        public string StopBits { get; set; }
        public int FlowControl { get; set; }
        public int CharEncoding { get; set; }
        public bool InboxConcatenate { get; set; }
        public bool Concatenate { get; set; }
        public int SMSInterval { get; set; }
        public int SMSRetry { get; set; }
        public int Timeout { get; set; }
        public string LicenseName { get; private set; }
        public string LicenseKey { get; private set; }
        public string LicenseType { get; private set; }
        public bool IsLicensed { get { return false; } }

        private static string ModemPort { get { return Environment.GetEnvironmentVariable("GSMSMS_MODEM_PORT"); } }
        private static string ModemSMSC { get { return Environment.GetEnvironmentVariable("GSMSMS_MODEM_SMSC") ?? string.Empty; } }

        public void License(string name, string key, string type)
        {
            LicenseName = name;
            LicenseKey = key;
            LicenseType = type;
        }

        public string[] GetAvailableCOMPorts()
        {
            string[] ports = SerialPort.GetPortNames();
            return string.IsNullOrEmpty(ModemPort) ? ports : ports.Concat(new[] { ModemPort }).Distinct().ToArray();
        }

        public string DetectModem(string port, int timeout)
        {
            return !string.IsNullOrEmpty(ModemPort) && port == ModemPort ? ModemSMSC : string.Empty;
        }

        public bool OpenCOMPort()
        {
            _open = !string.IsNullOrEmpty(ModemPort) && COMPort == ModemPort && BaudRate > 0;
            return _open;
        }

        public void CloseCOMPort()
        {
            _open = false;
        }

        public string SMSC { get { return _open ? ModemSMSC : string.Empty; } }

        // 0 to 31 as a modem reports it; 99 (unknown) as the simulated radio measures nothing.
        public int SignalStrength { get { return _open ? 99 : 0; } }
    }
}
