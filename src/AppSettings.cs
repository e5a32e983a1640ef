/*
 * Holds plain data that travels with the session and is saved with it as JSON: the scraper
 * settings, the targets still to visit, the leads built from them and the log entries. Lead
 * extends LeadTarget, so a lead carries its target's Id, Url and Name.
 */
using System;

namespace Obsalin
{
    public class AppSettings
    {
        public string Username { get; set; } = "";
        /// <summary>
        /// The settings dialog stores this RSA-encrypted and shows it decrypted.
        /// </summary>
        public string Password { get; set; } = "";
        public string FilterPhoneInitial { get; set; } = "";
        /// <summary>
        /// Each X stands for one digit. FormatPhone fills the X's only when the digit count equals
        /// the X count, so this default needs exactly 11 digits.
        /// </summary>
        public string PhoneFormat { get; set; } = "XXX-XXXX-XXXX";
        public bool IsSaveOnlyHasPhone { get; set; }
        /// <summary>
        /// Each pair is a lower and upper bound, shown in seconds in the settings dialog.
        /// </summary>
        public int IntervalListMin { get; set; } = 3;
        public int IntervalListMax { get; set; } = 5;
        public int IntervalNextPageMin { get; set; } = 3;
        public int IntervalNextPageMax { get; set; } = 5;
        public int IntervalDetailMin { get; set; } = 3;
        public int IntervalDetailMax { get; set; } = 5;
        /// <summary>
        /// Holds URL fragments, one per line. AddData trims each line and drops a lead whose URL
        /// contains any non-empty fragment.
        /// </summary>
        public string FilterUrls { get; set; } = "";
    }

    public class LeadTarget
    {
        public string Id { get; set; }
        public string Url { get; set; }
        public string Name { get; set; }
    }

    public class Lead : LeadTarget
    {
        public string ExtId { get; set; }
        public string Photo { get; set; }
        public string Phone { get; set; }
        public string Phone2 { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string Postal { get; set; }
        public string Website { get; set; }
        public string Email { get; set; }
        public string Country { get; set; }
        public string Search { get; set; }
        public string Category { get; set; }
        public int Progres { get; set; }
    }

    public class Log
    {
        public DateTime Time { get; set; } = DateTime.Now;
        public string Type { get; set; }
        public string Message { get; set; }
    }
}
