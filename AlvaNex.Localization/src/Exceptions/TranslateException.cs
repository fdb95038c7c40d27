/*
 * Thrown in debug builds when a resource key has no translated string for the current culture.
 */
using System;
using System.Runtime.Serialization;

namespace AlvaNex.Localization.Exceptions
{
    [Serializable]
    public class TranslateException : Exception
    {
        #region Constructors

        public TranslateException(string message) : base(message) { }

        /// <summary>
        /// Rebuilds the exception from serialized data.
        /// </summary>
        protected TranslateException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion
    }
}
