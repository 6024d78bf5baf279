namespace WindowsApplication2.Properties
{
    internal sealed partial class Settings : System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized makes the one shared instance usable from several threads.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Stored per user. The default 0 matches the English value of flag_language.
        /// </summary>
        [System.Configuration.UserScopedSettingAttribute()]
        [System.Configuration.DefaultSettingValueAttribute("0")]
        public byte flag_language_save
        {
            get { return ((byte)(this["flag_language_save"])); }
            set { this["flag_language_save"] = value; }
        }
    }
}
