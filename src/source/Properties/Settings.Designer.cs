namespace ES410.Properties
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ( (Settings)( global::System.Configuration.ApplicationSettingsBase.Synchronized( new Settings() ) ) );

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute( "Not Set" )]
        public string LastComport
        {
            get { return ( (string)( this["LastComport"] ) ); }
            set { this["LastComport"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute( "0" )]
        public int Timezone
        {
            get { return ( (int)( this["Timezone"] ) ); }
            set { this["Timezone"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute( "0" )]
        public int TimeMode
        {
            get { return ( (int)( this["TimeMode"] ) ); }
            set { this["TimeMode"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute( "0" )]
        public int MillsecondOffset
        {
            get { return ( (int)( this["MillsecondOffset"] ) ); }
            set { this["MillsecondOffset"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute( "1" )]
        public int CableLength
        {
            get { return ( (int)( this["CableLength"] ) ); }
            set { this["CableLength"] = value; }
        }
    }
}
