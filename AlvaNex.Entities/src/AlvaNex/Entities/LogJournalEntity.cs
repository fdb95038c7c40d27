/*
 * Turns one raw log record into text for display. The Unix timestamp becomes local date and time
 * strings, and the numeric code is cast to LogJournalCode and looked up in the localized eControl
 * resources. All three display properties are computed on every read from the stored numbers, so
 * changing TimeStamp or Code changes them at once. LogLevel is stored but used by none of them.
 */
using System;
using R = AlvaNex.Localization.Resources.eControl.Resources;

namespace AlvaNex.Entities
{
	/// <summary>
	/// One Dismessa log entry as listed: TimeStamp in Unix seconds, Code a LogJournalCode.
	/// </summary>
	public class LogJournalEntity
	{
		/// <summary>
		/// Any uint is within the range FromUnixTimeSeconds accepts, so conversion never throws; 0
		/// shows as the epoch in local time.
		/// </summary>
		public uint TimeStamp { get; set; }
		/// <summary>
		/// Not read by Date, Time or Message; it is only carried along.
		/// </summary>
		public uint LogLevel { get; set; }
		/// <summary>
		/// Kept as a plain number and cast unchecked, so values outside the enum are allowed and
		/// reach the default arm of GetMessage.
		/// </summary>
		public uint Code { get; set; }

		/// <summary>
		/// Uses the current culture's short date format, so the text differs between device
		/// languages.
		/// </summary>
		public string Date => LocalTime.ToShortDateString();
		public string Time => LocalTime.ToLongTimeString();
		/// <summary>
		/// Resolved anew on each read, so the text follows the current resource language.
		/// </summary>
		public string Message => GetMessage((LogJournalCode)Code);

		/// <summary>
		/// Converts from UTC to the device's time zone, so one entry shows different times on
		/// devices set to different zones.
		/// </summary>
		private DateTime LocalTime => DateTimeOffset.FromUnixTimeSeconds(TimeStamp).LocalDateTime;

		/// <summary>
		/// Maps each listed code to its resource string. Any other value, whether unknown or an
		/// enum member not listed here, gives the general error text with the number. Format D
		/// prints the enum's underlying integer, so an unlisted code 77 shows as the error text
		/// followed by "(77)".
		/// </summary>
		private static string GetMessage(LogJournalCode code) => code switch
		{
			LogJournalCode.ALARM_LEVEL_HIGH => R.alarm_level_high,
			LogJournalCode.ALARM_PUMP1_WSK => R.alarm_p1_wsk,
			LogJournalCode.ALARM_PUMP2_WSK => R.alarm_p2_wsk,
			LogJournalCode.ALARM_PUMP1_GUARD => R.alarm_p1_guard,
			LogJournalCode.ALARM_PUMP2_GUARD => R.alarm_p2_guard,
			LogJournalCode.ALARM_PUMP1_PROTECTION_SWITCH => R.alarm_p1_protection_switch,
			LogJournalCode.ALARM_PUMP2_PROTECTION_SWITCH => R.alarm_p2_protection_switch,
			LogJournalCode.ALARM_ANALOG_SENSOR_BROKEN => R.alarm_pressure_sensor,
			LogJournalCode.ALARM_SWITCH_SENSOR_HIGH_BROKEN => R.alarm_switch_sensor_high,
			LogJournalCode.ALARM_SWITCH_SENSOR_OFF_BROKEN => R.alarm_switch_sensor_off,
			LogJournalCode.ALARM_NO_COMMUNICATION_TO_IO_MODULE => R.alarm_io_module,
			LogJournalCode.WARNING_PUMP1_OIL => R.warning_p1_oil,
			LogJournalCode.WARNING_PUMP2_OIL => R.warning_p2_oil,
			LogJournalCode.WARNING_PUMP1_EXT_LOCK => R.warning_p1_ext_lock,
			LogJournalCode.WARNING_PUMP2_EXT_LOCK => R.warning_p2_ext_lock,
			LogJournalCode.WARNING_SERVICE => R.warning_service,
			LogJournalCode.WARNING_WRONG_CONFIGURATION => R.warning_wrong_configuration,
			LogJournalCode.INFO_PUMP1_ON => R.info_p1_running,
			LogJournalCode.INFO_PUMP1_OFF => R.info_p1_stopped,
			LogJournalCode.INFO_PUMP2_ON => R.info_p2_running,
			LogJournalCode.INFO_PUMP2_OFF => R.info_p2_stopped,
			LogJournalCode.INFO_PUMP1_AUTO_MODE_ON => R.info_p1_auto_mode_on,
			LogJournalCode.INFO_PUMP1_AUTO_MODE_OFF => R.info_p1_auto_mode_off,
			LogJournalCode.INFO_PUMP2_AUTO_MODE_ON => R.info_p2_auto_mode_on,
			LogJournalCode.INFO_PUMP2_AUTO_MODE_OFF => R.info_p2_auto_mode_off,
			LogJournalCode.INFO_PUMP1_MANUAL_MODE => R.info_p1_manual_mode,
			LogJournalCode.INFO_PUMP2_MANUAL_MODE => R.info_p2_manual_mode,
			LogJournalCode.INFO_KEY_LOCK_ON => R.info_key_lock_on,
			LogJournalCode.INFO_KEY_LOCK_OFF => R.info_key_lock_off,
			LogJournalCode.INFO_BLE_CONNECTED => R.info_ble_device_connected,
			LogJournalCode.INFO_BLE_DISCONNECTED => R.info_ble_device_disconnected,
			LogJournalCode.INFO_FORCED_MODE => R.info_forced_run,
			LogJournalCode.INFO_SYSTEM_BOOT => R.info_system_boot,
			LogJournalCode.INFO_SUPPLY_VOLTAGE_MISSING => R.info_main_voltage_missing,
			LogJournalCode.INFO_FOLLOW_UP_TIME_UPDATED => R.info_delay_time_changed,
			LogJournalCode.INFO_SENSOR_TYPE_CHANGED => R.info_configuration_niveaumeasurement,
			LogJournalCode.INFO_SENSOR_LEVEL_CONFIG_CHANGED => R.info_pressuresensor_triggerlevel,
			LogJournalCode.INFO_SENSOR_RESOLUTION_CHANGED => R.info_pressuresensor_resolution,
			LogJournalCode.INFO_RELAY1_CONFIG_CHANGED => R.info_configuration_relay1_changed,
			LogJournalCode.INFO_RELAY2_CONFIG_CHANGED => R.info_configuration_relay2_changed,
			LogJournalCode.INFO_RELAY3_CONFIG_CHANGED => R.info_configuration_relay3_changed,
			LogJournalCode.INFO_RELAY4_CONFIG_CHANGED => R.info_configuration_relay4_changed,
			LogJournalCode.INFO_FW_UPDATE_IO_MODULE => R.info_fw_update_io_module,
			_ => $"{R.error_general} ({code:D})"
		};
	}
}
