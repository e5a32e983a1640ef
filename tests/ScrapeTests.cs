/*
 * UI-level tests that drive the real scraper window over local HTML copies. They check the
 * results, targets, logs, the saved session file and result filtering. Every session here starts
 * by deleting the one shared session file, so any file a test reads back was written by that test.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using Obsalin.Base;
using Obsalin.Version1.Base;
using Xunit;

namespace Obsalin.Tests
{
    public class ScrapeTests
    {
        private static string PageUrl(string name)
        {
            // Copies each page to a temp folder, overwriting any earlier copy, and returns a file
            // URL that Navigate accepts.
            var folder = Path.Combine(Path.GetTempPath(), "gofreeclassified-pages");
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pages", name), Path.Combine(folder, name), true);
            return new Uri(Path.Combine(folder, name)).AbsoluteUri;
        }

        private static AppSession NewSession(params string[] urls)
        {
            // Clears any earlier save so that LoadSession reads only what this test writes.
            File.Delete(FrmWithCallBack.SessionPath(Program.Code));
            var session = new AppSession(Program.Code, "Gofreeclassified.com", new AppSettings { IntervalDetailMin = 0, IntervalDetailMax = 0 });
            foreach (var url in urls) session.Targets.Add(new LeadTarget { Id = Guid.NewGuid().ToString(), Url = url, Name = "ad" });
            return session;
        }

        // Runs Start on the real window, closing each modal dialog it shows; returns how many it closed.
        private static int RunStart(FrmGofreeclassifiedCom form)
        {
            var dialogs = 0;
            var closer = new Timer { Interval = 100, Enabled = true };
            // Every 100 ms, closes and counts each modal form open at that tick. A modal dialog
            // would otherwise block the run from returning.
            closer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList().ForEach(f => { dialogs++; f.Close(); });
            var start = Ui.Field<Button>(form, "BtnStart");
            start.PerformClick();
            // Treats Start as finished once the button is enabled again. The wait is capped at 60.
            Ui.PumpUntil(() => start.Enabled, 60);
            closer.Dispose();
            return dialogs;
        }

        [Fact]
        public void StartScrapesEachTargetOnceAndSavesTheLeads()
        {
            Ui.UseFormsContext();
            string first = PageUrl("ad1001.html"), second = PageUrl("ad1002.html");
            // The first URL appears twice. The expected results list it once, so a repeated target
            // is scraped a single time.
            var session = NewSession(first, second, first);
            session.SearchKeyword = "bicycle";
            session.Category = "sale";
            using var form = new FrmGofreeclassifiedCom(session);
            form.Show();

            // Exactly one modal dialog is expected during a successful run.
            Assert.Equal(1, RunStart(form));

            Assert.Equal(new[] { first, second }, session.Results.Select(x => x.Url));
            Assert.Equal(new[] { "https://bikes.example.com", "https://piano.example.com" }, session.Results.Select(x => x.Website));
            Assert.Equal(new[] { "1001", "1002" }, session.Results.Select(x => x.ExtId));
            Assert.All(session.Results, x => Assert.Equal(("bicycle", "sale"), (x.Search, x.Category)));
            // Every target is consumed, the duplicate included.
            Assert.Empty(session.Targets);
            // The progress value matches the two distinct ads.
            Assert.Equal(2, Ui.Field<ProgressBar>(form, "Progres").Value);
            Assert.Equal("Gofreeclassified.com completed", session.Logs.Last().Message);
            // Reads the file written during the run rather than the in-memory session.
            var saved = JsonConvert.DeserializeObject<AppSession>(File.ReadAllText(FrmWithCallBack.SessionPath(Program.Code)));
            Assert.Equal(new[] { first, second }, saved.Results.Select(x => x.Url));
        }

        [Fact]
        public void FailingAddressScriptEndsTheRunAndKeepsTheWindowUsable()
        {
            Ui.UseFormsContext();
            var session = NewSession(PageUrl("ad1003.html"));
            using var form = new FrmGofreeclassifiedCom(session);
            form.Show();

            // A failing page shows no dialog and leaves its target in place. The log then holds
            // exactly two entries.
            Assert.Equal(0, RunStart(form));

            Assert.Empty(session.Results);
            Assert.Single(session.Targets);
            Assert.Equal(2, session.Logs.Count);
            Assert.True(form.Visible);
        }

        [Fact]
        public void SavedSessionIsReadBackAtStartWithNewTargets()
        {
            Ui.UseFormsContext();
            // Sets a username so the reload can be checked against a setting as well as the lists.
            var session = NewSession("file:///left/ad1.html");
            session.Config.Username = "alice";
            using var form = new FrmGofreeclassifiedCom(session);
            form.Result.AddData(new Lead { Url = "file:///done/ad2.html" });
            form.SaveSession(false);

            // Reads the file that SaveSession just wrote. The new URL is appended after the saved
            // target.
            var loaded = Program.LoadSession(new[] { "file:///new/ad3.html" });

            Assert.Equal(new[] { "file:///left/ad1.html", "file:///new/ad3.html" }, loaded.Targets.Select(x => x.Url));
            Assert.Equal("file:///done/ad2.html", loaded.Results.Single().Url);
            Assert.Equal("alice", loaded.Config.Username);
        }

        [Fact]
        public void ResultsDropLeadsWithoutPhoneOrWithBlockedUrl()
        {
            var session = NewSession();
            session.Config.IsSaveOnlyHasPhone = true;
            // The "\r\n" separator exercises the trimming in AddData. The second line matches the
            // second lead's URL.
            session.Config.FilterUrls = "spam\r\n/blocked/";
            var result = new LeadResult(session);

            result.AddData(new Lead { Url = "https://x/ad/1", Phone = "" });
            result.AddData(new Lead { Url = "https://x/blocked/2", Phone = "0901234567" });
            result.AddData(new Lead { Url = "https://x/ad/3", Phone = "0901234567" });

            Assert.Equal("https://x/ad/3", result.Datas.Single().Url);
            // Two leads are ignored: one has no phone and one has a blocked URL.
            Assert.Equal(2, session.JmlIgnored);
        }
    }
}
