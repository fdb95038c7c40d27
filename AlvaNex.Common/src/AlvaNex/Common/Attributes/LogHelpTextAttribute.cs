using System;
using AlvaNex.Localization.Resources;

namespace AlvaNex.Common.Attributes
{
    /// <summary>
    /// Help text of a status/alarm enum member, given as AppResources keys for the title, the
    /// cause and the measure to take.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class LogHelpTextAttribute : Attribute
    {
        public LogHelpTextAttribute(string titleResource, string causeResource, string measureResource)
        {
            TitleResource = titleResource;
            CauseResource = causeResource;
            MeasureResource = measureResource;
        }

        public string TitleResource { get; }

        public string CauseResource { get; }

        public string MeasureResource { get; }

        /// <summary>
        /// The text of the resource key in the current UI language.
        /// </summary>
        public string GetTranslation(string resource)
        {
            return AppResources.ResourceManager.GetString(resource);
        }
    }
}
