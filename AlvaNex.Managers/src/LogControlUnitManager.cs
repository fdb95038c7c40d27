/*
 * Turns raw external log entries into control-unit log models and renders those models as
 * plain-text email content. MapParametersToWizardModel adds one entry for each log whose type is
 * Alarm, Warning or Failure, choosing the enum through GetEnumType. GenerateEmailContent later
 * reads that list, caps it, and prints it newest first, with times converted by the injected Unix
 * timestamp service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AlvaNex.Common.PageModels.Log.ControlUnit;
using AlvaNex.Entities.External;
using AlvaNex.Localization.Resources;
using AlvaNex.Common.Enum.ControlUnit;
using AlvaNex.Managers.Abstractions;
using AlvaNex.Common.Utilities.Abstractions;
using Humanizer;

namespace AlvaNex.Managers
{
    public class LogControlUnitManager : ManagerBase, ILogControlUnitManager
    {
        private readonly IUnixTimestampService _unixTimestampService;

        public LogControlUnitManager(IServiceEntityMapper mapper, IUnixTimestampService unixTimestampService) : base(mapper)
        {
            _unixTimestampService = unixTimestampService;
        }

        public StringBuilder GenerateEmailContent(ControlUnitLogRootModel rootModel, string newLine = "\r\n")
        {
            const string eventLogTimeDateFormatPrint = "HH:mm:ss dd.MM.yy";

            var sb = new StringBuilder();
            sb.Append(AppResources.ControlUnitLog_Event_Title + newLine);
            sb.Append(newLine);

            // The cap keeps the last 1500 entries in list order before sorting, not the 1500
            // newest by time. For example, 2000 entries skip the first 500, while 800 entries skip
            // none.
            var eventsList = rootModel.EventControlUnitLogList.Skip(Math.Max(0, rootModel.EventControlUnitLogList.Count() - 1500)).OrderByDescending(x => x.AppearanceDateTime).ToList();

            foreach (var item in eventsList)
            {
                // A zero timestamp counts as missing and is printed with the not-available text
                // instead of a converted time.
                var dt = item.AppearanceDateTime != 0 ? _unixTimestampService.ConvertToLocalTime(Convert.ToInt64(item.AppearanceDateTime)).ToString(eventLogTimeDateFormatPrint) : string.Empty;
                string timeToShow = string.Empty;
                if(!string.IsNullOrEmpty(dt))
                {
                    timeToShow = dt;
                }
                else
                {
                    timeToShow = AppResources.PumpLog_NA;
                }

                // Humanize turns the enum member name into readable words, e.g. a member named
                // 'SensorFault' prints as 'Sensor fault'. Every event line is followed by a blank
                // line.
                sb.Append($"{timeToShow}: {item.TypeValue.Humanize()}" + newLine);
                sb.Append(newLine);
            }
            return sb;
        }

        public ControlUnitLogRootModel MapParametersToWizardModel(ControlUnitLogRootModel rootModel, List<LogEntryTExternalEntity> logs)
        {
            // Entries are appended and the list is never cleared, so calling this twice with the
            // same logs duplicates them. A null list or null logs both start from empty.
            if (rootModel.EventControlUnitLogList == null)
                rootModel.EventControlUnitLogList = new List<ControlUnitLogModel>();

            if (logs == null)
                logs = new List<LogEntryTExternalEntity>();

            foreach (var log in logs)
            {
                var logValue = GetEnumType(log.Type, log.LogId.ToString());

                if (logValue != null)
                {
                    var item = new ControlUnitLogModel
                    {
                        LogId = log.LogId,
                        AppearanceDateTime = (long)log.TimeAppear,
                        TypeValue = logValue
                    };

                    rootModel.EventControlUnitLogList.Add(item);
                }
            }
            return rootModel;
        }

        private Enum GetEnumType(Common.Enum.External.ExternalLogTypeValue logType, string val)
        {
            // The external log type selects which control-unit enum the id is read as.
            switch (logType)
            {
                case Common.Enum.External.ExternalLogTypeValue.Alarm:
                    // Enum.Parse reads the id string as a name or a number. A numeric id with no
                    // matching member still yields that bare value, while an unknown non-numeric
                    // name throws.
                    return (ControlUnitSystemAlarmValue)Enum.Parse(typeof(ControlUnitSystemAlarmValue), val);
                case Common.Enum.External.ExternalLogTypeValue.Warning:
                    return (ControlUnitSystemWarningValue)Enum.Parse(typeof(ControlUnitSystemWarningValue), val);
                case Common.Enum.External.ExternalLogTypeValue.Failure:
                    return (ControlUnitSystemFailureValue)Enum.Parse(typeof(ControlUnitSystemFailureValue), val);
                default:
                    return null;
            }
        }
    }
}
