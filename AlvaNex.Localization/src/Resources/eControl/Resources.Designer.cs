namespace AlvaNex.Localization.Resources.eControl {
    using System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("AlvaNex.Localization.Resources.eControl.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 3-wire-connection ähnelt.
        /// </summary>
        public static string _3_wire_connection_long_message {
            get {
                return ResourceManager.GetString("3_wire_connection_long_message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alarm ähnelt.
        /// </summary>
        public static string alarm {
            get {
                return ResourceManager.GetString("alarm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die IO module ähnelt.
        /// </summary>
        public static string alarm_io_module {
            get {
                return ResourceManager.GetString("alarm_io_module", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alarm level high ähnelt.
        /// </summary>
        public static string alarm_level_high {
            get {
                return ResourceManager.GetString("alarm_level_high", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alarm switch sensor off ähnelt.
        /// </summary>
        public static string alarm_off {
            get {
                return ResourceManager.GetString("alarm_off", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alarm Pump 1 Guard ähnelt.
        /// </summary>
        public static string alarm_p1_guard {
            get {
                return ResourceManager.GetString("alarm_p1_guard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alarm Pump 1 Protection switch ähnelt.
        /// </summary>
        public static string alarm_p1_protection_switch {
            get {
                return ResourceManager.GetString("alarm_p1_protection_switch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alarm Pump 1 WSK ähnelt.
        /// </summary>
        public static string alarm_p1_wsk {
            get {
                return ResourceManager.GetString("alarm_p1_wsk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alarm Pump 2 Guard ähnelt.
        /// </summary>
        public static string alarm_p2_guard {
            get {
                return ResourceManager.GetString("alarm_p2_guard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alarm Pump 2 Protection switch ähnelt.
        /// </summary>
        public static string alarm_p2_protection_switch {
            get {
                return ResourceManager.GetString("alarm_p2_protection_switch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alarm Pump 2 WSK ähnelt.
        /// </summary>
        public static string alarm_p2_wsk {
            get {
                return ResourceManager.GetString("alarm_p2_wsk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alarm Pressure sensor ähnelt.
        /// </summary>
        public static string alarm_pressure_sensor {
            get {
                return ResourceManager.GetString("alarm_pressure_sensor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alarm switch sensor high ähnelt.
        /// </summary>
        public static string alarm_switch_sensor_high {
            get {
                return ResourceManager.GetString("alarm_switch_sensor_high", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alarm switch sensor off ähnelt.
        /// </summary>
        public static string alarm_switch_sensor_off {
            get {
                return ResourceManager.GetString("alarm_switch_sensor_off", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Automatic ähnelt.
        /// </summary>
        public static string auto {
            get {
                return ResourceManager.GetString("auto", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Automatically time from phone ähnelt.
        /// </summary>
        public static string automatically_time_from_phone {
            get {
                return ResourceManager.GetString("automatically_time_from_phone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Key lock ähnelt.
        /// </summary>
        public static string button_lock {
            get {
                return ResourceManager.GetString("button_lock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Key lock locks any of the buttons pump 1, pump 2 or reset errors.
        ///However, settings and mode menu can be reached any time. ähnelt.
        /// </summary>
        public static string button_lock_long_message {
            get {
                return ResourceManager.GetString("button_lock_long_message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Cablebreak ähnelt.
        /// </summary>
        public static string cable_break {
            get {
                return ResourceManager.GetString("cable_break", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die cancel ähnelt.
        /// </summary>
        public static string cancel {
            get {
                return ResourceManager.GetString("cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Cockpit ähnelt.
        /// </summary>
        public static string cockpit {
            get {
                return ResourceManager.GetString("cockpit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Configuration ähnelt.
        /// </summary>
        public static string configuration {
            get {
                return ResourceManager.GetString("configuration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Date &amp; Time ähnelt.
        /// </summary>
        public static string date_time {
            get {
                return ResourceManager.GetString("date_time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The delay time is used to prevent the pumps from starting too often. In case of multiple events during the delay time, the pumps will start only once. ähnelt.
        /// </summary>
        public static string delay_time_long_message {
            get {
                return ResourceManager.GetString("delay_time_long_message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Done ähnelt.
        /// </summary>
        public static string done {
            get {
                return ResourceManager.GetString("done", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Double-pump ähnelt.
        /// </summary>
        public static string double_pump {
            get {
                return ResourceManager.GetString("double_pump", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Double-pump - System ähnelt.
        /// </summary>
        public static string double_pump_system {
            get {
                return ResourceManager.GetString("double_pump_system", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error ähnelt.
        /// </summary>
        public static string error {
            get {
                return ResourceManager.GetString("error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error fixed ähnelt.
        /// </summary>
        public static string error_fixed {
            get {
                return ResourceManager.GetString("error_fixed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error general ähnelt.
        /// </summary>
        public static string error_general {
            get {
                return ResourceManager.GetString("error_general", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error software ähnelt.
        /// </summary>
        public static string error_software {
            get {
                return ResourceManager.GetString("error_software", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Firmware version HMI ähnelt.
        /// </summary>
        public static string firmware_version_hmi {
            get {
                return ResourceManager.GetString("firmware_version_hmi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Firmware version IO module ähnelt.
        /// </summary>
        public static string firmware_version_io {
            get {
                return ResourceManager.GetString("firmware_version_io", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die follow up time ähnelt.
        /// </summary>
        public static string follow_up_time {
            get {
                return ResourceManager.GetString("follow_up_time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Information ähnelt.
        /// </summary>
        public static string info {
            get {
                return ResourceManager.GetString("info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die BLE Device connected ähnelt.
        /// </summary>
        public static string info_ble_device_connected {
            get {
                return ResourceManager.GetString("info_ble_device_connected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die BLE Device disconnected, reconnecting ... ähnelt.
        /// </summary>
        public static string info_ble_device_disconnected {
            get {
                return ResourceManager.GetString("info_ble_device_disconnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Niveau measurement is changed (Reset required). ähnelt.
        /// </summary>
        public static string info_configuration_niveaumeasurement {
            get {
                return ResourceManager.GetString("info_configuration_niveaumeasurement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Relay 1 is changed (Reset required). ähnelt.
        /// </summary>
        public static string info_configuration_relay1_changed {
            get {
                return ResourceManager.GetString("info_configuration_relay1_changed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Relay 2 is changed (Reset required). ähnelt.
        /// </summary>
        public static string info_configuration_relay2_changed {
            get {
                return ResourceManager.GetString("info_configuration_relay2_changed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Relay 3 is changed (Reset required). ähnelt.
        /// </summary>
        public static string info_configuration_relay3_changed {
            get {
                return ResourceManager.GetString("info_configuration_relay3_changed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Relay 4 is changed (Reset required). ähnelt.
        /// </summary>
        public static string info_configuration_relay4_changed {
            get {
                return ResourceManager.GetString("info_configuration_relay4_changed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delay time is changed. ähnelt.
        /// </summary>
        public static string info_delay_time_changed {
            get {
                return ResourceManager.GetString("info_delay_time_changed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pump forced run is active ähnelt.
        /// </summary>
        public static string info_forced_run {
            get {
                return ResourceManager.GetString("info_forced_run", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reset of IO modul. ähnelt.
        /// </summary>
        public static string info_fw_update_io_module {
            get {
                return ResourceManager.GetString("info_fw_update_io_module", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Key lock is OFF ähnelt.
        /// </summary>
        public static string info_key_lock_off {
            get {
                return ResourceManager.GetString("info_key_lock_off", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Key lock is ON ähnelt.
        /// </summary>
        public static string info_key_lock_on {
            get {
                return ResourceManager.GetString("info_key_lock_on", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Primary voltage missing ähnelt.
        /// </summary>
        public static string info_main_voltage_missing {
            get {
                return ResourceManager.GetString("info_main_voltage_missing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reset ähnelt.
        /// </summary>
        public static string info_message_reset {
            get {
                return ResourceManager.GetString("info_message_reset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pump1 automatic OFF ähnelt.
        /// </summary>
        public static string info_p1_auto_mode_off {
            get {
                return ResourceManager.GetString("info_p1_auto_mode_off", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pump1 automatic ON ähnelt.
        /// </summary>
        public static string info_p1_auto_mode_on {
            get {
                return ResourceManager.GetString("info_p1_auto_mode_on", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pump1 manual ähnelt.
        /// </summary>
        public static string info_p1_manual_mode {
            get {
                return ResourceManager.GetString("info_p1_manual_mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pump1 running ähnelt.
        /// </summary>
        public static string info_p1_running {
            get {
                return ResourceManager.GetString("info_p1_running", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pump1 stopped ähnelt.
        /// </summary>
        public static string info_p1_stopped {
            get {
                return ResourceManager.GetString("info_p1_stopped", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pump2 automatic OFF ähnelt.
        /// </summary>
        public static string info_p2_auto_mode_off {
            get {
                return ResourceManager.GetString("info_p2_auto_mode_off", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pump2 automatic On ähnelt.
        /// </summary>
        public static string info_p2_auto_mode_on {
            get {
                return ResourceManager.GetString("info_p2_auto_mode_on", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pump2 manual ähnelt.
        /// </summary>
        public static string info_p2_manual_mode {
            get {
                return ResourceManager.GetString("info_p2_manual_mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pump2 running ähnelt.
        /// </summary>
        public static string info_p2_running {
            get {
                return ResourceManager.GetString("info_p2_running", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pump2 stopped ähnelt.
        /// </summary>
        public static string info_p2_stopped {
            get {
                return ResourceManager.GetString("info_p2_stopped", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pressure sensor resolution fixed to 0.025 bar (ISM 300) ähnelt.
        /// </summary>
        public static string info_pressuresensor_resolution {
            get {
                return ResourceManager.GetString("info_pressuresensor_resolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pump trigger level for pressure sensor change ähnelt.
        /// </summary>
        public static string info_pressuresensor_triggerlevel {
            get {
                return ResourceManager.GetString("info_pressuresensor_triggerlevel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die System boot ähnelt.
        /// </summary>
        public static string info_system_boot {
            get {
                return ResourceManager.GetString("info_system_boot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Info ähnelt.
        /// </summary>
        public static string information {
            get {
                return ResourceManager.GetString("information", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Load more ähnelt.
        /// </summary>
        public static string load_more {
            get {
                return ResourceManager.GetString("load_more", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Locked ähnelt.
        /// </summary>
        public static string locked {
            get {
                return ResourceManager.GetString("locked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Log ähnelt.
        /// </summary>
        public static string log {
            get {
                return ResourceManager.GetString("log", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Next  ähnelt.
        /// </summary>
        public static string next_configuration {
            get {
                return ResourceManager.GetString("next_configuration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die no logs available ähnelt.
        /// </summary>
        public static string no_logs_available {
            get {
                return ResourceManager.GetString("no_logs_available", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Not running ähnelt.
        /// </summary>
        public static string not_running {
            get {
                return ResourceManager.GetString("not_running", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Off ähnelt.
        /// </summary>
        public static string off {
            get {
                return ResourceManager.GetString("off", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die On ähnelt.
        /// </summary>
        public static string on {
            get {
                return ResourceManager.GetString("on", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Operation time ähnelt.
        /// </summary>
        public static string operation_time {
            get {
                return ResourceManager.GetString("operation_time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pump 1 Delay Time ähnelt.
        /// </summary>
        public static string p1_delay_time {
            get {
                return ResourceManager.GetString("p1_delay_time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pump 1 mode ähnelt.
        /// </summary>
        public static string p1_mode {
            get {
                return ResourceManager.GetString("p1_mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pump 1 mode Off / Auto ähnelt.
        /// </summary>
        public static string p1_mode_off_auto {
            get {
                return ResourceManager.GetString("p1_mode_off_auto", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die died ähnelt.
        /// </summary>
        public static string p1_off {
            get {
                return ResourceManager.GetString("p1_off", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pump 1 pending error ähnelt.
        /// </summary>
        public static string p1_pending_error {
            get {
                return ResourceManager.GetString("p1_pending_error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pump 1 operation count since installation ähnelt.
        /// </summary>
        public static string p1_run_count {
            get {
                return ResourceManager.GetString("p1_run_count", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pump 1 status ähnelt.
        /// </summary>
        public static string p1_status {
            get {
                return ResourceManager.GetString("p1_status", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pump 2 Delay Time ähnelt.
        /// </summary>
        public static string p2_delay_time {
            get {
                return ResourceManager.GetString("p2_delay_time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pump 2 mode ähnelt.
        /// </summary>
        public static string p2_mode {
            get {
                return ResourceManager.GetString("p2_mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pump 2 mode Off / Auto ähnelt.
        /// </summary>
        public static string p2_mode_off_auto {
            get {
                return ResourceManager.GetString("p2_mode_off_auto", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die died ähnelt.
        /// </summary>
        public static string p2_off {
            get {
                return ResourceManager.GetString("p2_off", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pump 2 pending error ähnelt.
        /// </summary>
        public static string p2_pending_error {
            get {
                return ResourceManager.GetString("p2_pending_error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pump 2 operation count since installation ähnelt.
        /// </summary>
        public static string p2_run_count {
            get {
                return ResourceManager.GetString("p2_run_count", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pump 2 status ähnelt.
        /// </summary>
        public static string p2_status {
            get {
                return ResourceManager.GetString("p2_status", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Parameter sent ähnelt.
        /// </summary>
        public static string parameter_sent {
            get {
                return ResourceManager.GetString("parameter_sent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die All alarms ähnelt.
        /// </summary>
        public static string potfree_relay_all_alarms {
            get {
                return ResourceManager.GetString("potfree_relay_all_alarms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die All warnings ähnelt.
        /// </summary>
        public static string potfree_relay_all_warnings {
            get {
                return ResourceManager.GetString("potfree_relay_all_warnings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die External alarm pump 1 ähnelt.
        /// </summary>
        public static string potfree_relay_external_alarm_p1 {
            get {
                return ResourceManager.GetString("potfree_relay_external_alarm_p1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die External alarm pump 2 ähnelt.
        /// </summary>
        public static string potfree_relay_external_alarm_p2 {
            get {
                return ResourceManager.GetString("potfree_relay_external_alarm_p2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die External lock pump 1 ähnelt.
        /// </summary>
        public static string potfree_relay_external_lock_p1 {
            get {
                return ResourceManager.GetString("potfree_relay_external_lock_p1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die External lock pump 2 ähnelt.
        /// </summary>
        public static string potfree_relay_external_lock_p2 {
            get {
                return ResourceManager.GetString("potfree_relay_external_lock_p2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sensor &amp; system alarm ähnelt.
        /// </summary>
        public static string potfree_relay_external_sensor_system_alarm {
            get {
                return ResourceManager.GetString("potfree_relay_external_sensor_system_alarm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Service interval ähnelt.
        /// </summary>
        public static string potfree_relay_external_service_interval {
            get {
                return ResourceManager.GetString("potfree_relay_external_service_interval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die External warning pump 1 ähnelt.
        /// </summary>
        public static string potfree_relay_external_warning_p1 {
            get {
                return ResourceManager.GetString("potfree_relay_external_warning_p1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die External warning pump 2 ähnelt.
        /// </summary>
        public static string potfree_relay_external_warning_p2 {
            get {
                return ResourceManager.GetString("potfree_relay_external_warning_p2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Level high ähnelt.
        /// </summary>
        public static string potfree_relay_level_high {
            get {
                return ResourceManager.GetString("potfree_relay_level_high", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Operating message ähnelt.
        /// </summary>
        public static string potfree_relay_operating_message {
            get {
                return ResourceManager.GetString("potfree_relay_operating_message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die OSK Pump 1 ähnelt.
        /// </summary>
        public static string potfree_relay_osk_p1 {
            get {
                return ResourceManager.GetString("potfree_relay_osk_p1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die OSK Pump 1 + 2 ähnelt.
        /// </summary>
        public static string potfree_relay_osk_p1_p2 {
            get {
                return ResourceManager.GetString("potfree_relay_osk_p1_p2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die OSK Pump 2 ähnelt.
        /// </summary>
        public static string potfree_relay_osk_p2 {
            get {
                return ResourceManager.GetString("potfree_relay_osk_p2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die WSK Pump 1 ähnelt.
        /// </summary>
        public static string potfree_relay_wsk_p1 {
            get {
                return ResourceManager.GetString("potfree_relay_wsk_p1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die WSK Pump 1 + 2 ähnelt.
        /// </summary>
        public static string potfree_relay_wsk_p1_p2 {
            get {
                return ResourceManager.GetString("potfree_relay_wsk_p1_p2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die WSK Pump 2 ähnelt.
        /// </summary>
        public static string potfree_relay_wsk_p2 {
            get {
                return ResourceManager.GetString("potfree_relay_wsk_p2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pressure sensor OSK ähnelt.
        /// </summary>
        public static string pressure_sensor {
            get {
                return ResourceManager.GetString("pressure_sensor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pressure resolution ähnelt.
        /// </summary>
        public static string pressure_sensor_resolution {
            get {
                return ResourceManager.GetString("pressure_sensor_resolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pressure sensor resolution fixed to 0.025 bar (ISM 300) ähnelt.
        /// </summary>
        public static string pressure_sensor_resolution_long_message {
            get {
                return ResourceManager.GetString("pressure_sensor_resolution_long_message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Previous  ähnelt.
        /// </summary>
        public static string previous_configuration {
            get {
                return ResourceManager.GetString("previous_configuration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Product name ähnelt.
        /// </summary>
        public static string product_name {
            get {
                return ResourceManager.GetString("product_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Product number ähnelt.
        /// </summary>
        public static string product_number {
            get {
                return ResourceManager.GetString("product_number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Production date ähnelt.
        /// </summary>
        public static string production_date {
            get {
                return ResourceManager.GetString("production_date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Protocol version ähnelt.
        /// </summary>
        public static string protocol_version {
            get {
                return ResourceManager.GetString("protocol_version", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Configure, if the system has a single or a double pump system and if there is a connection to a potfree relay. ähnelt.
        /// </summary>
        public static string pump_mode_long_message {
            get {
                return ResourceManager.GetString("pump_mode_long_message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pump mode ähnelt.
        /// </summary>
        public static string pump_support {
            get {
                return ResourceManager.GetString("pump_support", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Potfree relay ähnelt.
        /// </summary>
        public static string relay {
            get {
                return ResourceManager.GetString("relay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die This setting will allow you to configure a potfree relay as a warning or an error indicater. ähnelt.
        /// </summary>
        public static string relay_long_message {
            get {
                return ResourceManager.GetString("relay_long_message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Relais P1 ähnelt.
        /// </summary>
        public static string relay1 {
            get {
                return ResourceManager.GetString("relay1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Relais P2 ähnelt.
        /// </summary>
        public static string relay2 {
            get {
                return ResourceManager.GetString("relay2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Relais P1+P2 ähnelt.
        /// </summary>
        public static string relay3 {
            get {
                return ResourceManager.GetString("relay3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Betrieb active ähnelt.
        /// </summary>
        public static string relay4 {
            get {
                return ResourceManager.GetString("relay4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Running ähnelt.
        /// </summary>
        public static string running {
            get {
                return ResourceManager.GetString("running", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die save ähnelt.
        /// </summary>
        public static string save {
            get {
                return ResourceManager.GetString("save", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sending parameter to eControl ähnelt.
        /// </summary>
        public static string sending_parameter_to_econtrol {
            get {
                return ResourceManager.GetString("sending_parameter_to_econtrol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pump switch point ähnelt.
        /// </summary>
        public static string sensor_trigger_level {
            get {
                return ResourceManager.GetString("sensor_trigger_level", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sensor type ähnelt.
        /// </summary>
        public static string sensor_type {
            get {
                return ResourceManager.GetString("sensor_type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die This setting will allow you to choose between ultrasonic or OSK sensor. ähnelt.
        /// </summary>
        public static string sensor_type_long_message {
            get {
                return ResourceManager.GetString("sensor_type_long_message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die S/N ähnelt.
        /// </summary>
        public static string serial_number {
            get {
                return ResourceManager.GetString("serial_number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Settings ähnelt.
        /// </summary>
        public static string settings {
            get {
                return ResourceManager.GetString("settings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die single-pump ähnelt.
        /// </summary>
        public static string single_pump {
            get {
                return ResourceManager.GetString("single_pump", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Single-pump - System ähnelt.
        /// </summary>
        public static string single_pump___system {
            get {
                return ResourceManager.GetString("single_pump_-_system", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die State 1 ähnelt.
        /// </summary>
        public static string state_1 {
            get {
                return ResourceManager.GetString("state_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die State 2 ähnelt.
        /// </summary>
        public static string state_2 {
            get {
                return ResourceManager.GetString("state_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die active ähnelt.
        /// </summary>
        public static string state_high {
            get {
                return ResourceManager.GetString("state_high", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die died ähnelt.
        /// </summary>
        public static string state_off {
            get {
                return ResourceManager.GetString("state_off", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Status ähnelt.
        /// </summary>
        public static string status {
            get {
                return ResourceManager.GetString("status", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Switch sensor ähnelt.
        /// </summary>
        public static string switch_sensor {
            get {
                return ResourceManager.GetString("switch_sensor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Switch value ähnelt.
        /// </summary>
        public static string switch_sensor_high_status {
            get {
                return ResourceManager.GetString("switch_sensor_high_status", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Level 1 ähnelt.
        /// </summary>
        public static string switch_sensor_level1_status {
            get {
                return ResourceManager.GetString("switch_sensor_level1_status", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Level 2 ähnelt.
        /// </summary>
        public static string switch_sensor_level2_status {
            get {
                return ResourceManager.GetString("switch_sensor_level2_status", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Off ähnelt.
        /// </summary>
        public static string switch_sensor_off_status {
            get {
                return ResourceManager.GetString("switch_sensor_off_status", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die System pending error ähnelt.
        /// </summary>
        public static string system_pending_error {
            get {
                return ResourceManager.GetString("system_pending_error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die System status ähnelt.
        /// </summary>
        public static string system_status {
            get {
                return ResourceManager.GetString("system_status", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die System status OK ähnelt.
        /// </summary>
        public static string system_status_ok {
            get {
                return ResourceManager.GetString("system_status_ok", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Time ähnelt.
        /// </summary>
        public static string time {
            get {
                return ResourceManager.GetString("time", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Unit cm ähnelt.
        /// </summary>
        public static string unit_cm {
            get {
                return ResourceManager.GetString("unit_cm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Unit second ähnelt.
        /// </summary>
        public static string unit_second {
            get {
                return ResourceManager.GetString("unit_second", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Unit second ähnelt.
        /// </summary>
        public static string unlocked {
            get {
                return ResourceManager.GetString("unlocked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Warning ähnelt.
        /// </summary>
        public static string warning {
            get {
                return ResourceManager.GetString("warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Warning general ähnelt.
        /// </summary>
        public static string warning_general {
            get {
                return ResourceManager.GetString("warning_general", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Warning pump 1 external lock ähnelt.
        /// </summary>
        public static string warning_p1_ext_lock {
            get {
                return ResourceManager.GetString("warning_p1_ext_lock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Warning pump 1 service ähnelt.
        /// </summary>
        public static string warning_p1_oil {
            get {
                return ResourceManager.GetString("warning_p1_oil", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Warning pump 2 external lock ähnelt.
        /// </summary>
        public static string warning_p2_ext_lock {
            get {
                return ResourceManager.GetString("warning_p2_ext_lock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Warning pump 2 service ähnelt.
        /// </summary>
        public static string warning_p2_oil {
            get {
                return ResourceManager.GetString("warning_p2_oil", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Warning service ähnelt.
        /// </summary>
        public static string warning_service {
            get {
                return ResourceManager.GetString("warning_service", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Warning wrong configuration. Central module compatible with connected modules ähnelt.
        /// </summary>
        public static string warning_wrong_configuration {
            get {
                return ResourceManager.GetString("warning_wrong_configuration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Water level ähnelt.
        /// </summary>
        public static string water_level_position {
            get {
                return ResourceManager.GetString("water_level_position", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Water Level ähnelt.
        /// </summary>
        public static string water_level_range {
            get {
                return ResourceManager.GetString("water_level_range", resourceCulture);
            }
        }
    }
}
