using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AlvaNex.Entities.External;
using Plugin.BluetoothLE;

namespace AlvaNex.Managers.Abstractions
{
    public interface IParameterDataCacheManager
    {
        /// <summary>
        /// Init communication, parameters, log entries and device of the connected device; cached
        /// unless restartDevice.
        /// </summary>
        Task<Tuple<InitCommunicationTExternalEntity, List<ParameterTExternalEntity>, List<LogEntryTExternalEntity>, IDevice>> GetAndCacheParameters(bool restartDevice = false, Action<Exception> onError = null);

        void Reset();
    }
}
