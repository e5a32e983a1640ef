/*
 * Filters scraped leads into the session's result list and counts inserted and ignored leads on
 * the session.
 */
using System.Collections.Generic;
using System.Linq;

namespace Obsalin.Base
{
    public class LeadResult
    {
        private readonly AppSession session;

        public LeadResult(AppSession session) => this.session = session;

        public List<Lead> Datas => session.Results;

        public void AddData(Lead lead)
        {
            var config = session.Config;
            // Trimming lets lines split by "\r\n" match. Blank lines are skipped because every URL
            // contains the empty string.
            var blocked = (config.FilterUrls ?? "").Split('\n').Select(x => x.Trim()).Any(x => x != "" && lead.Url.Contains(x));
            if (blocked || (config.IsSaveOnlyHasPhone && string.IsNullOrEmpty(lead.Phone)))
            {
                session.JmlIgnored++;
                return;
            }
            Datas.Add(lead);
            session.JmlInsert++;
        }
    }
}
