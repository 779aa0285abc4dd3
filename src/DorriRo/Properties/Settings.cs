using System.Configuration;

namespace DorriRo.Properties
{
    /// <summary>
    /// User settings: the Point P-KI address typed at the last connect attempt.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting]
        [DefaultSettingValue("127.0.0.1")]
        public string SimonIp
        {
            get { return (string)this["SimonIp"]; }
            set { this["SimonIp"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SimonPort
        {
            get { return (string)this["SimonPort"]; }
            set { this["SimonPort"] = value; }
        }
    }
}
