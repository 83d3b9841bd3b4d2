namespace GX6100_Program_Loader.Properties
{
    /// <summary>
    /// アプリケーション設定: FormMain が INI ファイルの初期値として読む既定値です。
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Sirial")]
        public string COMM_METHOD
        {
            get
            {
                return ((string)(this["COMM_METHOD"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("38400")]
        public int COMM_BAUDRATE
        {
            get
            {
                return ((int)(this["COMM_BAUDRATE"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("None")]
        public string COMM_PARITY
        {
            get
            {
                return ((string)(this["COMM_PARITY"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int COMM_CYCLE_TIME
        {
            get
            {
                return ((int)(this["COMM_CYCLE_TIME"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00000000")]
        public string MAIN_BASE_ADDRESS
        {
            get
            {
                return ((string)(this["MAIN_BASE_ADDRESS"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00000000")]
        public string MAIN_BOOT_ADDRESS_0
        {
            get
            {
                return ((string)(this["MAIN_BOOT_ADDRESS_0"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00008000")]
        public string MAIN_BREAK_ADDRESS_BOOT
        {
            get
            {
                return ((string)(this["MAIN_BREAK_ADDRESS_BOOT"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00008000")]
        public string MAIN_TOP_ADDRESS
        {
            get
            {
                return ((string)(this["MAIN_TOP_ADDRESS"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00060000")]
        public string MAIN_BREAK_ADDRESS
        {
            get
            {
                return ((string)(this["MAIN_BREAK_ADDRESS"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00070000")]
        public string MAIN_BREAK_ADDRESS_A
        {
            get
            {
                return ((string)(this["MAIN_BREAK_ADDRESS_A"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00080000")]
        public string MAIN_BREAK_ADDRESS_B
        {
            get
            {
                return ((string)(this["MAIN_BREAK_ADDRESS_B"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00080000")]
        public string MAIN_BOOT_ADDRESS_1
        {
            get
            {
                return ((string)(this["MAIN_BOOT_ADDRESS_1"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("256")]
        public int MAIN_TRANSFER_DATA_SIZE
        {
            get
            {
                return ((int)(this["MAIN_TRANSFER_DATA_SIZE"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00001000")]
        public string SUB_TOP_ADDRESS
        {
            get
            {
                return ((string)(this["SUB_TOP_ADDRESS"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00008000")]
        public string SUB_BREAK_ADDRESS
        {
            get
            {
                return ((string)(this["SUB_BREAK_ADDRESS"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("256")]
        public int SUB_TRANSFER_DATA_SIZE
        {
            get
            {
                return ((int)(this["SUB_TRANSFER_DATA_SIZE"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("TARGET-01")]
        public string MODEL_NAME
        {
            get
            {
                return ((string)(this["MODEL_NAME"]));
            }
        }
    }
}
