/*
 * Turns pump alarm and warning log entries into display models and into a plain-text mail body.
 * MapParametersToWizardModel parses each external log entry's id into a PumpSystemStatusValue and
 * sorts it into the alarm or warning list on the root model. It also copies help text from a
 * LogHelpTextAttribute on the matching enum member, when one is present. GenerateEmailContent
 * later reads those two lists back, takes up to five entries from each, and formats their times
 * through the shared Unix timestamp service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using AlvaNex.Common.Attributes;
using AlvaNex.Common.Enum.External;
using AlvaNex.Common.Enum.Pumps;
using AlvaNex.Common.PageModels.Log.Pump;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.Entities.External;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers.Abstractions;
using Humanizer;

namespace AlvaNex.Managers
{
    public class LogPumpManager : ManagerBase, ILogPumpManager
    {
        private readonly IUnixTimestampService _unixTimestampService;

        public LogPumpManager(IServiceEntityMapper mapper,
            IUnixTimestampService unixTimestampService)
            : base(mapper)
        {
            _unixTimestampService = unixTimestampService;
        }

        /// <summary>
        /// Builds a title, then the alarm section, then the warning section. Each entry is one line
        /// plus a blank line. The caller receives the builder unfinished, so it can append more
        /// before converting it to text.
        /// </summary>
        public StringBuilder GenerateEmailContent(PumpLogRootModel rootModel, string newLine = "\r\n")
        {
            var builder = new StringBuilder();

            builder.Append(AppResources.PumpLog_Alarm_Title + newLine);
            builder.Append(newLine);

            // Null lists are replaced on the caller's model itself, so after this call both lists
            // are non-null even if nothing is printed.
            rootModel.AlarmPumpLogList = rootModel.AlarmPumpLogList ?? new List<PumpAlarmAndWarningLogModel>();
            rootModel.WarningPumpLogList = rootModel.WarningPumpLogList ?? new List<PumpAlarmAndWarningLogModel>();

            // Keeps the last five entries by list position before sorting, not the five newest by
            // time. With 8 entries, Skip(3) keeps positions 3 to 7, which are then ordered newest
            // first. With fewer than 5 entries, Max clamps the skip to 0 and all are kept.
            var alarmLogs = rootModel.AlarmPumpLogList.Skip(System.Math.Max(0, rootModel.AlarmPumpLogList.Count - 5)).OrderByDescending(x => x.AppearanceDateTime).ToList();
            foreach (var alarminfo in alarmLogs)
            {
                var dateAppearance = CreateAppearanceAndDisappearanceDateTimeString(alarminfo);
                // Humanize turns the enum member name into readable words, so renaming a
                // PumpSystemStatusValue member changes the mail text.
                builder.Append($"{dateAppearance}: {alarminfo.AlarmLogStatus.Humanize()}" + newLine);
                builder.Append(newLine);
            }

            builder.Append(newLine);
            builder.Append(AppResources.PumpLog_Warning_Title + newLine);
            builder.Append(newLine);

            var warningLogs = rootModel.WarningPumpLogList.Skip(System.Math.Max(0, rootModel.WarningPumpLogList.Count - 5)).OrderByDescending(x => x.AppearanceDateTime).ToList();
            foreach (var warninginfo in warningLogs)
            {
                var dateAppearance = CreateAppearanceAndDisappearanceDateTimeString(warninginfo);
                builder.Append($"{dateAppearance}: {warninginfo.WarningLogStatus.Humanize()}" + newLine);
                builder.Append(newLine);
            }

            return builder;
        }


        /// <summary>
        /// Formats the time span of one entry as "HH:mm:ss dd.MM.yy" in local time. Both times set
        /// gives appearance, the PumpLog_NoDate resource, then disappearance. Only the appearance
        /// time gives just that time, and only the disappearance time gives just that time. Neither
        /// set gives the PumpLog_NA resource.
        /// </summary>
        private string CreateAppearanceAndDisappearanceDateTimeString(PumpAlarmAndWarningLogModel model)
        {
            // A timestamp of 0 (the default for long) is treated as "not set" rather than as the
            // Unix epoch.
            var alarmDateAppearanceExist = model.AppearanceDateTime != default(long);
            var alarmDateDisappearanceExist = model.DisappearanceDateTime != default(long);

            var alarmDateAppearanceTimestamp = alarmDateAppearanceExist ? _unixTimestampService.ConvertToLocalTime(Convert.ToInt64(model.AppearanceDateTime)).ToString("HH:mm:ss dd.MM.yy") : string.Empty;
            var alarmDateDisappearanceTimestamp = alarmDateDisappearanceExist ? _unixTimestampService.ConvertToLocalTime(Convert.ToInt64(model.DisappearanceDateTime)).ToString("HH:mm:ss dd.MM.yy") : string.Empty;

            // The separator is only non-empty when a disappearance time exists, so a lone
            // appearance time is never followed by a dangling separator.
            var hyphen = alarmDateDisappearanceExist ? AppResources.PumpLog_NoDate : string.Empty;

            // The else-if binds to the inner if, so it is only tried when an appearance time
            // exists but no disappearance time. In that case both of its conditions hold and the
            // appearance time is returned.
            if (!string.IsNullOrEmpty(alarmDateAppearanceTimestamp))
                if (!string.IsNullOrEmpty(alarmDateDisappearanceTimestamp))
                    return $"{alarmDateAppearanceTimestamp} {hyphen} {alarmDateDisappearanceTimestamp}";
                else if (string.IsNullOrEmpty(hyphen) && string.IsNullOrEmpty(alarmDateDisappearanceTimestamp))
                    return alarmDateAppearanceTimestamp;

            if (string.IsNullOrEmpty(alarmDateAppearanceTimestamp) && !string.IsNullOrEmpty(alarmDateDisappearanceTimestamp))
                return alarmDateDisappearanceTimestamp;
            else
                return AppResources.PumpLog_NA;
        }

        /// <summary>
        /// Appends to the model's existing lists rather than replacing them, so calling this twice
        /// with the same logs duplicates entries. It returns the same instance it was given. A null
        /// or empty log list leaves the model with empty, non-null lists.
        /// </summary>
        public PumpLogRootModel MapParametersToWizardModel(PumpLogRootModel rootModel, List<LogEntryTExternalEntity> logs)
        {
            if (rootModel.AlarmPumpLogList == null)
                rootModel.AlarmPumpLogList = new List<PumpAlarmAndWarningLogModel>();

            if (rootModel.WarningPumpLogList == null)
                rootModel.WarningPumpLogList = new List<PumpAlarmAndWarningLogModel>();

            if (logs != null && logs.Count > 0)
            {
                foreach (var log in logs)
                {
                    // If the id string does not parse, Enum.Parse throws and the exception leaves
                    // this method, so the remaining logs are not mapped.
                    var logStatus = GetEnumType(log.Type, log.LogId.ToString());
                    if (logStatus != null)
                    {
                        // Entries of any other type got null from GetEnumType and were already
                        // skipped above.
                        if (log.Type == ExternalLogTypeValue.Alarm)
                        {
                            var alarmLogStatus = GetAlarmLogModelWithCustomAttributes(log, logStatus);
                            rootModel.AlarmPumpLogList.Add(alarmLogStatus);
                        }
                        else if (log.Type == ExternalLogTypeValue.Warning)
                        {
                            var warningLogStatus = GetWarningLogModelWithCustomAttributes(log, logStatus);
                            rootModel.WarningPumpLogList.Add(warningLogStatus);
                        }
                    }
                }
            }

            return rootModel;
        }

        /// <summary>
        /// Builds an alarm entry and fills Title, Measure and Cause from the LogHelpTextAttribute
        /// on the status enum member, if the member has one.
        /// </summary>
        private PumpAlarmAndWarningLogModel GetAlarmLogModelWithCustomAttributes(LogEntryTExternalEntity log, Enum logStatus)
        {
            var model = new PumpAlarmAndWarningLogModel
            {
                AppearanceDateTime = log.TimeAppear,
                DisappearanceDateTime = log.TimeDisappear,
                AlarmLogStatus = (PumpSystemStatusValue)logStatus
            };

            // Enum.Parse accepts numeric ids that match no named member. Such a value's ToString
            // is just digits, so GetMember finds nothing and the model is returned without help
            // text.
            var fi = model.AlarmLogStatus.GetType().GetMember(model.AlarmLogStatus.ToString());
            if (!fi.Any())
                return model;

            var attributes = fi[0].GetCustomAttributes(typeof(LogHelpTextAttribute), false);
            if (!attributes.Any())
                return model;

            // HasHelpText is set as soon as any LogHelpTextAttribute is found, before its
            // resources are translated.
            var attribute = (LogHelpTextAttribute)attributes.FirstOrDefault();
            model.HasHelpText = true;

            if (attribute == null)
                return model;

            // Each resource key is resolved through the attribute's own GetTranslation, so the
            // text follows whatever culture that method uses.
            model.Title = attribute.GetTranslation(attribute.TitleResource);
            model.Measure = attribute.GetTranslation(attribute.MeasureResource);
            model.Cause = attribute.GetTranslation(attribute.CauseResource);

            return model;
        }

        /// <summary>
        /// Same lookup as the alarm version, except the parsed status is stored in
        /// WarningLogStatus. The email section for warnings reads it from there.
        /// </summary>
        private PumpAlarmAndWarningLogModel GetWarningLogModelWithCustomAttributes(LogEntryTExternalEntity log, Enum logStatus)
        {
            var model = new PumpAlarmAndWarningLogModel
            {
                AppearanceDateTime = log.TimeAppear,
                DisappearanceDateTime = log.TimeDisappear,
                WarningLogStatus = (PumpSystemStatusValue)logStatus
            };

            var fi = model.WarningLogStatus.GetType().GetMember(model.WarningLogStatus.ToString());
            if (!fi.Any())
                return model;

            var attributes = fi[0].GetCustomAttributes(typeof(LogHelpTextAttribute), false);
            if (!attributes.Any())
                return model;

            var attribute = (LogHelpTextAttribute)attributes.FirstOrDefault();
            model.HasHelpText = true;

            if (attribute == null)
                return model;

            model.Title = attribute.GetTranslation(attribute.TitleResource);
            model.Measure = attribute.GetTranslation(attribute.MeasureResource);
            model.Cause = attribute.GetTranslation(attribute.CauseResource);

            return model;
        }


        /// <summary>
        /// Warnings and alarms share the PumpSystemStatusValue enum, so the same id means the same
        /// member for both types. Any other log type yields null so the caller can skip it.
        /// </summary>
        private Enum GetEnumType(ExternalLogTypeValue logType, string val)
        {
            switch (logType)
            {
                case ExternalLogTypeValue.Warning:
                    return (PumpSystemStatusValue)Enum.Parse(typeof(PumpSystemStatusValue), val);
                case ExternalLogTypeValue.Alarm:
                    return (PumpSystemStatusValue)Enum.Parse(typeof(PumpSystemStatusValue), val);

                default:
                    return null;
            }
        }
    }
}
