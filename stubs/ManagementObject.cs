// Stand-in for WMI (System.Management) on machines that have none, such as Mono on Linux.
// It answers a logical disk's VolumeSerialNumber with this machine's id: the first eight
// hex digits of /etc/machine-id, upper-case. A failure throws, as a WMI query would.
using System.IO;

namespace System.Management
{
    public class ManagementObject : IDisposable
    {
        private string volumeSerialNumber;

        public ManagementObject(string path)
        {
        }

        public void Get()
        {
            volumeSerialNumber = File.ReadAllText("/etc/machine-id").Substring(0, 8).ToUpperInvariant();
        }

        public object this[string propertyName]
        {
            get
            {
                return propertyName == "VolumeSerialNumber" ? volumeSerialNumber : null;
            }
        }

        public void Dispose()
        {
        }
    }
}
