/*
 * Maps the device's country and language codes to a (country, language) pair. One method picks the
 * market and another picks the document language. Comparisons are exact and case-sensitive against
 * uppercase codes.
 */
using AlvaNex.Common.Utilities.Abstractions;
using System;

namespace AlvaNex.Managers
{
    public class MarketManager : Abstractions.IMarketManager
    {
        private readonly ICultureInfoService _cultureInfoService;


        public MarketManager(ICultureInfoService cultureInfoService)
        {
            _cultureInfoService = cultureInfoService;
        }

        /// <summary>
        /// Liechtenstein is grouped with Switzerland, and Spain and every unlisted country fall
        /// into "EU". Examples: LI with FR gives ("CH","FR"), FR with FR gives ("EU","EN"), and ES
        /// with ES gives ("EU","ES").
        /// </summary>
        public Tuple<string, string> GetMarketLanguage()
        {
            var country = _cultureInfoService.GetCurrentCountryCode();
            var finalCountry = string.Empty;

            switch (country)
            {
                case "CH":
                    finalCountry = "CH";
                    break;
				case "LI":
					finalCountry = "CH";
					break;
				case "DE":
                    finalCountry = "DE";
                    break;
                case "AT":
                    finalCountry = "AT";
                    break;
                case "IT":
                    finalCountry = "IT";
                    break;
                case "NL":
                    finalCountry = "NL";
                    break;
                case "ES":
                    finalCountry = "EU";
                    break;
                default:
                    finalCountry = "EU";
                    break;
            }


            var lang = _cultureInfoService.GetCurrentLanguage();


            // Each branch keeps the device language only if it is one the market supports and
            // otherwise forces a default. DE and AT always force DE. IT keeps DE or IT, and NL
            // keeps DE or NL.
            if (finalCountry == "CH" && lang != "DE" && lang != "IT" && lang != "FR")
            {
                lang = "DE";
            }
            else if (finalCountry == "DE")
            {
                lang = "DE";
            }
            else if (finalCountry == "AT")
            {
                lang = "DE";
            }

            else if (finalCountry == "IT" && lang != "DE" && lang != "IT")
            {
                lang = "IT";
            }
            else if (finalCountry == "NL" && lang != "DE" && lang != "NL")
            {
                lang = "NL";
            }
            else if (finalCountry == "EU" && lang != "ES")
            {
                lang = "EN";
            }



            return new Tuple<string, string>(finalCountry, lang);
        }

        /// <summary>
        /// Differs from GetMarketLanguage in three ways: Spain keeps its own "ES" country, Italy
        /// and the Netherlands no longer keep DE, and the country itself can be rewritten.
        /// Examples: IT with DE gives ("IT","IT"), and AT gives ("DE","DE").
        /// </summary>
        public Tuple<string, string> GetDocumentLanguage()
        {
            var country = _cultureInfoService.GetCurrentCountryCode();
            var finalCountry = string.Empty;

            switch (country)
            {
                case "CH":
                    finalCountry = "CH";
                    break;
				case "LI":
					finalCountry = "CH";
					break;
				case "DE":
                    finalCountry = "DE";
                    break;
                case "AT":
                    finalCountry = "AT";
                    break;
                case "IT":
                    finalCountry = "IT";
                    break;
                case "NL":
                    finalCountry = "NL";
                    break;
                case "ES":
                    finalCountry = "ES";
                    break;
                default:
                    finalCountry = "EU";
                    break;
            }

            var lang = _cultureInfoService.GetCurrentLanguage();

            if (finalCountry == "CH" && lang != "DE" && lang != "IT" && lang != "FR")
            {
                lang = "DE";
            }
            else if (finalCountry == "DE")
            {
                lang = "DE";
            }
            else if (finalCountry == "AT")
            {
                // Austria shares the German documents, so the returned country is replaced, not
                // just the language.
                finalCountry = "DE";
                lang = "DE";
            }

            else if (finalCountry == "IT" && lang != "IT")
            {
                lang = "IT";
            }
            else if (finalCountry == "NL" && lang != "NL")
            {
                lang = "NL";
            }
            else if (finalCountry == "ES" && lang != "ES")
            {
                lang = "ES";
            }
            else if (finalCountry == "EU")
            {
                // An unlisted country returns an empty country code with English, unlike the
                // market result which returns "EU".
                finalCountry = string.Empty;
                lang = "EN";
            }



            return new Tuple<string, string>(finalCountry, lang);
        }
    }
}
