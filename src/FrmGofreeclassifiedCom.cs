/*
 * A Windows Forms window drives an embedded WebView2 browser through a list of target listing URLs
 * held in the session and turns each page into a Lead record. For each target, StartScrapeSub
 * loads the listing page and reads its fields through the Driver wrapper. When a link is found it
 * follows that link for the second phone, website and email, then cleans and formats the values.
 * It then either drops the target as missing or duplicate, or stores the lead in Result and saves
 * the session. The Start, Stop, Settings and timer handlers share Session.IsProcessing and the
 * autosave timer with that loop.
 */
using Mapster;
using Newtonsoft.Json;
using Obsalin.Base;
using Obsalin.Shared;
using Obsalin.Version1.Base;
using Sunny.UI;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using WebView2.DevTools.Dom;
using HtmlElement = WebView2.DevTools.Dom.HtmlElement;

namespace Obsalin
{
    public partial class FrmGofreeclassifiedCom : FrmWithCallBack
    {
        /// <summary>
        /// Browser wraps the form's WebView2 control and Driver wraps Browser, so both act on the
        /// same page that the user sees.
        /// </summary>
        public FrmGofreeclassifiedCom(AppSession session)
        {
            InitializeComponent();
            Session = session;
            Result = new LeadResult(session);
            Browser = new Browser(webView);
            Driver = new Driver(Browser);
            Text = ToolName;
        }

        /// <summary>
        /// Initialising CoreWebView2 here lets the later navigation and element lookups run against
        /// a ready browser core.
        /// </summary>
        private async void FrmGofreeclassifiedCom_Load(object sender, EventArgs e)
        {
            await webView.EnsureCoreWebView2Async();
        }

        /// <summary>
        /// Errors inside the scrape are caught within StartScrapeSub, so this await returns
        /// normally and the Start button is enabled again.
        /// </summary>
        private async void BtnStart_Click(object sender, EventArgs e)
        {
            BtnStart.Enabled = false;
            Session.IsProcessing = true;
            // While this timer runs, each tick saves the session, so progress is kept even if the
            // run ends partway.
            timerSaveSetting.Enabled = true;
            await StartScrapeSub();
            BtnStart.Enabled = true;
        }

        private void BtnStop_Click(object sender, EventArgs e)
        {
            StopScrape();
        }

        private void BtnSetting_Click(object sender, EventArgs e)
        {
            new FrmGofreeclassifiedComSetting(Session).ShowDialog(this);
        }

        /// <summary>
        /// Saves the session on each tick with false passed through; the completion block in
        /// StartScrapeSub disables the timer.
        /// </summary>
        private void TimerSaveSetting_Tick(object sender, EventArgs e)
        {
            SaveSession(false);
        }

        /// <summary>
        /// Targets are taken one at a time and removed from Session.Targets only once they are
        /// resolved. When the loop returns early because Session.IsProcessing turned false, the
        /// unprocessed targets stay in the list for a later run.
        /// </summary>
        public async Task StartScrapeSub()
        {
            // The step value only feeds the error log in the catch block, so it names the block
            // that failed. The numbers do not follow execution order: 12 runs before 11, and 10
            // and 7 come late.
            int step = 0;
            Session.LastProcess = "";
            string url = "";
            try
            {
                step = 1;
                int index = 0;
                var Total = Session.Targets.Count;
                // Invoke runs the progress-bar setup on the UI thread that owns the control; the
                // maximum is the target count taken before any removal.
                Invoke(new Action(() =>
                {
                    Progres.Minimum = 0;
                    Progres.Maximum = Total;
                    Progres.Value = 0;
                }));

                step = 2;
                // The loop iterates over a snapshot because Session.Targets has items removed
                // inside the loop, and changing a List during foreach over it would throw.
                var targets = Session.Targets.ToList();
                foreach (var target in targets)
                {
                    // Stop requests are honoured only at these checks, so a page load or delay
                    // that is already running finishes first.
                    if (!Session.IsProcessing) return;
                    step = 3;
                    // Mapster's Adapt builds a new Lead from the target, so the fields filled
                    // below belong to Lead1 and not to the target entry.
                    var Lead1 = target.Adapt<Lead>();
                    index++;
                    url = Lead1.Url;
                    AddLog(string.Format(Module1.SERT("", 313101139), BaseConfig<CT>.Current.GetDetail, index, Total, Lead1.Name), Module1.SERT("娩娎娆娏", 1122851424), true);
                    // Waits up to 30 seconds for the listing page, then pauses another half second
                    // before querying elements.
                    await Browser.NavigateAndWaitAsync(Lead1.Url, 30000);
                    await Task.Delay(500);

                    if (!Session.IsProcessing) return;
                    step = 4;
                    // When this element is present the page counts as missing: every target with
                    // this URL is dropped, extraction is skipped, but the random wait below still
                    // runs.
                    HtmlElement notFoundElement = await Driver.FindElementSafe(Module1.SERT("", 942513115), true);
                    if (notFoundElement != null)
                    {
                        AddLog(string.Format(Module1.SERT("", 350841777), step, Lead1.Url, BaseConfig<CT>.Current.DetailDataNotFound), Module1.SERT("킏킹킪킶", 1910296792), true);
                        Session.Targets.RemoveAll(x => x.Url == Lead1.Url);
                    }
                    else
                    {
                        step = 5;
                        string link = "";
                        // The link found here serves two later steps: its last segment becomes
                        // ExtId, and the browser moves to it before Phone2, Website and Email are
                        // read.
                        HtmlElement linkElement = await Driver.FindElementSafe(Module1.SERT("", 1514878807), true);
                        if (linkElement != null)
                        {
                            await linkElement.ScrollIntoViewIfNeededAsync(null);
                            link = await linkElement.EvaluateFunctionAsync<string>(Module1.SERT("⾖⿓⿎⿍⿓⾖\u2FDD⾛⾁⾖⾕", 865349619), linkElement);
                            Lead1.ExtId = link.SplitLast(Module1.SERT("烷", 1274638552), false);
                        }

                        step = 6;
                        if (string.IsNullOrEmpty(link))
                        {
                            // When no link was found, ExtId falls back to the number taken from
                            // the last segment of the listing URL.
                            Lead1.ExtId = Lead1.Url.SplitLast(Module1.SERT("䥟", 439896432), false).ExtractNumber();
                        }

                        step = 8;
                        HtmlElement photoElement = await Driver.FindElementSafe(Module1.SERT("", 881772186), true);
                        if (photoElement != null)
                        {
                            Lead1.Photo = await photoElement.EvaluateFunctionAsync<string>(Module1.SERT("", 2068564378), photoElement);
                        }

                        step = 9;
                        // The phone number is revealed only after this button is clicked. The code
                        // then pauses 3 seconds and waits up to 30 seconds more for the phone
                        // element.
                        HtmlElement phoneButton = await Driver.FindElementSafe(Module1.SERT("ЋЋрэђѿчыъѐхэъїЌѤчшхїїЈЃъыъЉісїєЃЍѹѿЕѹЋЋхѿчыъѐхэъїЌѤчшхїїЈЃєьыъсЉїьыѓЃЍѹ", 792331300), true);
                        if (phoneButton != null)
                        {
                            await phoneButton.ScrollIntoViewIfNeededAsync(null);
                            await phoneButton.EvaluateFunctionAsync(Module1.SERT("", 1141656399));
                            await Task.Delay(3000);
                            HtmlElement phoneElement = await Driver.WaitElementSafe(Module1.SERT("", 1390302413), true, 30000);
                            if (phoneElement != null)
                            {
                                Lead1.Phone = await phoneElement.EvaluateFunctionAsync<string>(Module1.SERT("", 1948551451), phoneElement);
                            }
                            // A phone value that contains the given marker text is discarded, so
                            // later steps treat it as absent.
                            if (Lead1.Phone != null && Lead1.Phone.Contains(Module1.SERT("", 83983228)))
                            {
                                Lead1.Phone = null;
                            }
                        }

                        step = 12;
                        HtmlElement h3Element = await Driver.FindElementSafe(Module1.SERT("ᎣᎣᏨᏥᏺᏗᏌᏥᏨᎱᎫ\u13FFᏩᏠᏠᏩ\u13FEᎫᏑᎣᎣᏨᏥᏺᏗᏌᏯᏠᏭ\u13FF\u13FFᎱᎫᏢᏭᏡᏩᎫᏑ", 237769612), true);
                        if (h3Element != null)
                        {
                            Lead1.Name = await h3Element.EvaluateFunctionAsync<string>("e => e.textContent", h3Element);
                        }

                        step = 11;
                        // Name, address and city must all be read here, before the navigation to
                        // the link below replaces the listing page.
                        HtmlElement addressElement = await Driver.FindElementSafe("p.location-address", true);
                        if (addressElement != null)
                        {
                            Lead1.Address = await addressElement.EvaluateFunctionAsync<string>(Module1.SERT("ῇᾂᾟᾜᾂῇᾌΉῌῌῇῐῶῇῚῖ", 334765986), addressElement);
                            Lead1.Address = Lead1.Address.ReplaceByEmpty(Module1.SERT("", 78341387)).ReplaceFirst(Module1.SERT("䰧", 1250511883), "").TrimStart().TrimEnd();
                        }

                        step = 13;
                        HtmlElement cityElement = await Driver.FindElementSafe(Module1.SERT("", 1891293517), true);
                        if (cityElement != null)
                        {
                            Lead1.City = await cityElement.EvaluateFunctionAsync<string>(Module1.SERT("", 191907022), cityElement);
                            // When the marker appears, only the text after it is kept. If the part
                            // before the last separator already contains the final segment, the
                            // final segment is dropped, so a repeated trailing part appears once.
                            if (Lead1.City.Contains(Module1.SERT("廑廝", 1826643709)))
                            {
                                Lead1.City = Lead1.City.GetAfter(Module1.SERT("ㆾㆲ", 15479186));
                                var lastPart = Lead1.City.SplitLast(Module1.SERT("健偩", 1008029769), false);
                                var beforeLast = Lead1.City.SplitBeforeLast(Module1.SERT("\uF3DA\uF3D6", 554759158));
                                if (beforeLast.Contains(lastPart))
                                {
                                    Lead1.City = beforeLast;
                                }
                            }
                            Lead1.City = Lead1.City.ReplaceByEmpty(Module1.SERT("", 78328934)).ReplaceFirst(Module1.SERT("ퟸ", 1086576596), "").TrimStart().TrimEnd();
                        }

                        // Without a link the browser stays on the listing page, so the following
                        // lookups search that page instead.
                        if (!string.IsNullOrEmpty(link)) await Browser.NavigateAndWaitAsync(link, 30000);
                        await Task.Delay(3000);

                        step = 10;
                        HtmlElement phone2Element = await Driver.FindElementSafe(Module1.SERT("", 786942792), true);
                        if (phone2Element != null)
                        {
                            Lead1.Phone2 = await phone2Element.EvaluateFunctionAsync<string>(Module1.SERT("", 831763857), phone2Element);
                        }

                        step = 14;
                        // Takes the first matching item that lacks the gaa-back-item class as the
                        // website text.
                        HtmlElement websiteElement = await Driver.FindElementSafe("div.more-info ul li div:not(.gaa-back-item)", true);
                        if (websiteElement != null)
                        {
                            Lead1.Website = await websiteElement.EvaluateFunctionAsync<string>("e => e.textContent", websiteElement);
                        }

                        HtmlElement emailElement = await Driver.FindElementSafe(Module1.SERT("", 1942262152), true);
                        if (emailElement != null)
                        {
                            Lead1.Email = await emailElement.EvaluateFunctionAsync<string>(Module1.SERT("", 1302882511), emailElement);
                        }

                        step = 15;
                        Lead1.Country = "⢶";
                        Lead1.Search = Session.SearchKeyword;
                        Lead1.Category = Session.Category;
                        //郵便番号
                        if (Lead1.Address != null)
                        {
                            // Each match overwrites Postal, so the last match in the address wins;
                            // for an address with one code such as 123-4567, Postal becomes
                            // 123-4567.
                            var pattern = @"\d{3}-\d{4}";
                            var regex = new Regex(pattern);
                            foreach (Match match in regex.Matches(Lead1.Address))
                            {
                                Lead1.Postal = match.ToString();
                            }
                            if (string.IsNullOrEmpty(Lead1.Postal))
                            {
                                var pattern2 = @"\〒+\s*(\d{3})-(\d{4})";
                                var regex2 = new Regex(pattern2);
                                foreach (Match match in regex2.Matches(Lead1.Address))
                                {
                                    Lead1.Postal = match.ToString();
                                }
                            }
                            // Removing the postal code from Address keeps it from being stored
                            // twice in the lead.
                            if (Lead1.Postal.IsNotNullOrEmpty())
                            {
                                Lead1.Address = Lead1.Address.ReplaceByEmpty(Lead1.Postal ?? "");
                            }

                            Lead1.Address = Lead1.Address.Replace(Module1.SERT("袌", 2066450607), "").Replace(Module1.SERT("봏봏", 41139503), "").TrimStart().TrimEnd();
                        }
                        // Certain characters are stripped first. The text between two markers in
                        // the configured phone format then forms part of a regex that is applied
                        // to the number.
                        if (!string.IsNullOrEmpty(Lead1.Phone))
                        {
                            Lead1.Phone = Lead1.Phone.ReplaceByEmpty(
                                Module1.SERT("쓲", 724550879),
                                Module1.SERT("사", 478724231),
                                Module1.SERT("\uE026", 1949163526),
                                Module1.SERT("ቍ", 90903141),
                                Module1.SERT("✲", 1014900507),
                                Module1.SERT("Д", 1095959610));
                            var phoneFormat = StringHelper.GetBetween(Session.Config.PhoneFormat, Module1.SERT("ዄ", 122229487), Module1.SERT("璵", 1625191580));
                            var phonePattern = Module1.SERT("菟", 215516033) + phoneFormat;
                            Lead1.Phone = Regex.Replace(Lead1.Phone, phonePattern, Module1.SERT("酤", 972919124));
                        }
                        if (!string.IsNullOrEmpty(Lead1.Phone2))
                        {
                            Lead1.Phone2 = Lead1.Phone2.ReplaceByEmpty(
                                Module1.SERT("奬", 1246583105),
                                Module1.SERT("\uF059", 907604082),
                                Module1.SERT("㘠", 52704768),
                                Module1.SERT("\uEFE1", 1484648393),
                                Module1.SERT("\u245F", 498738294),
                                Module1.SERT("\uE455", 1960961147));
                            var phone2Format = StringHelper.GetBetween(Session.Config.PhoneFormat, Module1.SERT("냼", 1320005847), Module1.SERT("遨", 966299713));
                            var phone2Pattern = Module1.SERT("扁", 1382113823) + phone2Format;
                            Lead1.Phone2 = Regex.Replace(Lead1.Phone2, phone2Pattern, Module1.SERT("\uDDF6", 2135154118));
                        }

                        step = 16;
                        // Phone and Phone2 get the same configured formatting, so the equality
                        // test below compares them in one normalised form.
                        if (!string.IsNullOrEmpty(Lead1.Phone)) Lead1.Phone = StringHelper.FormatPhone(Lead1.Phone, Session.Config.PhoneFormat, Session.Config.FilterPhoneInitial);
                        if (!string.IsNullOrEmpty(Lead1.Phone2)) Lead1.Phone2 = StringHelper.FormatPhone(Lead1.Phone2, Session.Config.PhoneFormat, Session.Config.FilterPhoneInitial);
                        // Equal numbers collapse into one: for Phone = Phone2 = X, the result is
                        // Phone X and Phone2 null.
                        if (Lead1.Phone == Lead1.Phone2)
                        {
                            Lead1.Phone2 = null;
                        }
                        // A lone second number is promoted: with Phone empty and Phone2 X, the
                        // result is Phone X and Phone2 null.
                        if (string.IsNullOrEmpty(Lead1.Phone))
                        {
                            Lead1.Phone = Lead1.Phone2;
                            Lead1.Phone2 = null;
                        }

                        step = 7;
                        // Duplicates are detected by URL against leads already in Result, and a
                        // duplicate target is dropped without being added or counted on the
                        // progress bar.
                        var leadOld = Result.Datas.Where(x => x.Url == Lead1.Url).FirstOrDefault();
                        if (leadOld != null)
                        {
                            AddLog(string.Format(Module1.SERT("", 298388732), step, Lead1.Url, BaseConfig<CT>.Current.DuplicateData), Module1.SERT("닼닛닓닚", 473215669), true);
                            Session.Targets.RemoveAll(x => x.Url == Lead1.Url);
                        }
                        else
                        {
                            step = 19;
                            // The processed target is removed by Id, while the missing and
                            // duplicate branches remove by URL.
                            Session.Targets.RemoveAll(x => x.Id == Lead1.Id);
                            Result.AddData(Lead1);
                            Session.LastUpdate = DateTime.Now;
                            SaveSession(false);
                            // The running total of stored leads is reported to the menu form after
                            // each addition.
                            FrmMenu.AddLog(Account, Result.Datas.Count.ToString());

                            step = 20;
                            // The bar advances only for newly added leads, so with missing or
                            // duplicate targets it stops below its maximum.
                            Invoke(new Action(() =>
                            {
                                Progres.Value += 1;
                            }));
                            step = 21;
                            if (Session.IsDebug) AddLog(JsonConvert.SerializeObject(Lead1), Module1.SERT("Ꮅ᎒\u139A᎓", 137368572), true);
                            if (!Session.IsProcessing) return;
                        }
                    }
                    step = 22;
                    // The pause between targets is a random number of seconds between the
                    // configured minimum and maximum, shown to the user and then awaited in
                    // milliseconds.
                    var interval = new RandomGenerator().RandomNumber(Session.Config.IntervalDetailMin, Session.Config.IntervalDetailMax);
                    ShowWaiting(interval);
                    await Task.Delay(interval * 1000);
                }
                step = 23;
                StopScrape();
                timerSaveSetting.Enabled = false;
                Session.LastProcess = "";
                Session.LastUpdate = DateTime.Now;
                SaveSession(false);
                step = 24;
                int timeOut = 10000;
                // Polls every 100 ms for up to 100 rounds (10 seconds) and stops early once no
                // stored lead has Progres below 2.
                for (int limit = 0; limit < timeOut / 100; limit++)
                {
                    if (Result.Datas.Where(x => x.Progres < 2).Count() == 0) break;
                    await Task.Delay(100);
                }
                step = 25;
                // The browser returns to the last target URL visited; url is assigned only inside
                // the loop.
                Browser.WebView.CoreWebView2.Navigate(url);
                var result = BaseConfig<CT>.Current.Completed.Replace("*", ToolName);
                AddLog(result, Module1.SERT("찧찀찈찁", 1140771950), true);
                ShowSuccessDialog(result, true);
            }
            catch (Exception ex)
            {
                // The exception is logged with the step reached and not rethrown, so only data
                // saved by an earlier SaveSession call survives a failure.
                AddLog(string.Format(Module1.SERT("", 931980689), step, ex.Message), Module1.SERT("", 490054692), true);
            }
        }
    }
}
