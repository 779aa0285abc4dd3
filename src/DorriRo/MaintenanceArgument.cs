/*
 * Carries the inputs for one maintenance operation: the target instance, host name, operation
 * type, daily password, and an S&F file name with a file stream.
 */
using System.IO;

namespace DorriRo
{
    internal class MaintenanceArgument
    {
        public Instance Instance
        {
            get;
            set;
        }

        public string SaciHost
        {
            get;
            set;
        }

        public MaintenanceType Type
        {
            get;
            set;
        }

        /// <summary>
        /// Read by GetCommand only for GetAndEmptySF and SendSF, where it becomes the Password
        /// element.
        /// </summary>
        public string DailyPassword
        {
            get;
            set;
        }

    public string SfFileName
    {
      get;
      set;
    }

        public FileStream SfWriter
        {
            get;
            set;
        }
    }
}
