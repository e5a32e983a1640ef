/*
 * Starts the scraper window with the session restored from the JSON file beside the executable. If
 * there is no file, it uses a fresh session with default settings. Each command-line argument is
 * appended as a new target whose URL and name are that argument.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;
using Obsalin.Version1.Base;

namespace Obsalin
{
    public static class Program
    {
        public const string Code = "gofreeclassified.com";

        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(new FrmGofreeclassifiedCom(LoadSession(args)));
        }

        public static AppSession LoadSession(string[] urls)
        {
            var path = FrmWithCallBack.SessionPath(Code);
            var session = File.Exists(path) ? JsonConvert.DeserializeObject<AppSession>(File.ReadAllText(path)) : new AppSession(Code, "Gofreeclassified.com", new AppSettings());
            foreach (var url in urls) session.Targets.Add(new LeadTarget { Id = Guid.NewGuid().ToString("N"), Url = url, Name = url });
            return session;
        }
    }
}
