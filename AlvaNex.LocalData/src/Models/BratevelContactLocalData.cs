/*
 * Shape of the bundled contact file: a root list of contacts, each for one market and language,
 * with name, two address lines, phone number, email and website.
 */
using System.Collections.Generic;

namespace AlvaNex.LocalData.Models
{
    public class BratevelContactRootLocalData
    {
        public List<BratevelContactLocalData> Contacts { get; set; }
    }

    public class BratevelContactLocalData
    {
        public string Market { get; set; }

        public string LanguageCode { get; set; }

        public string Name { get; set; }

        public string Address1 { get; set; }

        public string Address2 { get; set; }

        public string ContactNumber { get; set; }

        public string EmailAddress { get; set; }

        public string Website { get; set; }
    }
}
