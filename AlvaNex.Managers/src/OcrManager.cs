/*
 * Wraps the OCR web service. Offline calls are refused with an exception, and the service response
 * is mapped to an OcrObjectRootEntity. A settings key records whether OCR has ever been used.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using AlvaNex.Common.Exceptions;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.DataContracts.Response;
using AlvaNex.Entities.Ocr;
using AlvaNex.Managers.Abstractions;
using AlvaNex.WebServices.Abstractions;
using Plugin.Connectivity.Abstractions;

namespace AlvaNex.Managers
{
    public class OcrManager : ManagerBase, IOcrManager
    {
        private readonly IOcrWebService _ocrWebService;
        private readonly ISettingsService _settingsService;

        public OcrManager(IConnectivity connectivity,
                          IServiceEntityMapper mapper,
                          IOcrWebService ocrWebService,
                          ISettingsService settingsService) : base(connectivity, mapper)
        {
            _ocrWebService = ocrWebService;
            _settingsService = settingsService;
        }

        /// <summary>
        /// Reflects connectivity at the moment of the check only, and a later ReadTextOnImage call
        /// still re-checks it.
        /// </summary>
        public bool CanCaptureImage => Connectivity.IsConnected;

        public async Task<OcrObjectRootEntity> ReadTextOnImage(byte[] byteData, CancellationToken cancellationToken)
        {
            if (!Connectivity.IsConnected)
            {
                throw new NoInternetConnectivityException();
            }

            // Every exception from the service call or the mapping, cancellation included, is
            // caught here and reported as a null result, the same as an empty response.
            try
            {
                var response = await _ocrWebService.ReadTextOnImage(byteData, cancellationToken);

                if (response != null)
                    return Mapper.Map<OcrObjectRootEntity>(response);
            }
            catch (Exception)
            { }

            return null;
        }

        public bool DidOcrWasUsed()
        {
            // Any non-empty stored value counts as used, so the timestamp's content is never read
            // back.
            return !string.IsNullOrEmpty(_settingsService.GetValue("DidOcrWasUsed"));
        }

        public void ConfirmOcrUsed()
        {
            // The invariant culture keeps the stored text independent of the device's regional
            // settings.
            _settingsService.SetValue("DidOcrWasUsed", DateTime.Now.ToString(CultureInfo.InvariantCulture));
        }
    }
}
