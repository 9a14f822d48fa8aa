/*
 * Identifies one attendance device by branch and IP address; Company keeps a list of these.
 */
namespace Ralbevik.DataImport
{
    public class Device
    {
        public int BranchId { get; set; }

        public string BranchName { get; set; }

        public string DeviceType { get; set; }

        public string IpAddress { get; set; }
    }
}
