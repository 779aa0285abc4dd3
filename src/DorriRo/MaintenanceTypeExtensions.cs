/*
 * Defines four maintenance operations and maps each to a readable description and to an XML
 * command. GetCommand always returns an AtcCommand root, and the operation type chooses its single
 * child; the two S&F operations also nest the daily password inside that child.
 */
using System.Xml.Linq;

namespace DorriRo
{
    public enum MaintenanceType
    {
        HostLogon,
        GetTransactionLog,
        GetAndEmptySF,
        SendSF
    }

    public static class MaintenanceTypeExtensions
    {
        /// <summary>
        /// Values outside the four listed, such as an integer cast to the enum, return an empty
        /// string instead of throwing.
        /// </summary>
        internal static string GetDescription(this MaintenanceType type)
        {
            switch (type)
            {
                case MaintenanceType.HostLogon:
                    return "host system logon";
                case MaintenanceType.GetTransactionLog:
                    return "retrieval of the transaction log";
                case MaintenanceType.GetAndEmptySF:
                    return "retrieval of the S&F log";
                case MaintenanceType.SendSF:
                    return "send S&F to support";
                default:
                    return "";
            }
        }

        /// <summary>
        /// For example, SendSF with password p builds
        /// &lt;AtcCommand&gt;&lt;SendSF&gt;&lt;Password&gt;p&lt;/Password&gt;&lt;/SendSF&gt;&lt;/AtcCommand&gt;.
        /// </summary>
        internal static XElement GetCommand(this MaintenanceType type, MaintenanceArgument argument)
        {
            var element = new XElement("AtcCommand");

            // An unlisted value matches no case and leaves AtcCommand empty. The argument is read
            // only in the two password cases, so a null argument works for the other types.
            switch (type)
            {
                case MaintenanceType.HostLogon:
                    element.Add(new XElement("HostLogon"));
                    break;

                case MaintenanceType.GetTransactionLog:
                    element.Add(new XElement("MaintenanceLog"));
                    break;

                case MaintenanceType.GetAndEmptySF:
                    element.Add(
                        new XElement("EmptySF",
                            new XElement("Password", argument.DailyPassword)
                        )
                    );
                    break;

                case MaintenanceType.SendSF:
                    element.Add(
                        new XElement("SendSF",
                            new XElement("Password", argument.DailyPassword)
                        )
                    );
                    break;
            }

            return element;
        }
    }
}
