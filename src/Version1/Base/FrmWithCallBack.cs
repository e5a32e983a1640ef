/*
 * Base window for the scraper. It shares the session, result list, browser and driver with
 * subclasses. It logs both into the session and into a newest-first list box, and writes the
 * session as indented JSON beside the executable. It also shows a waiting countdown in the title
 * bar.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;
using Obsalin.Base;
using Sunny.UI;

namespace Obsalin.Version1.Base
{
    public class FrmWithCallBack : UIForm
    {
        protected ListBox LstLog;

        public AppSession Session { get; set; }
        public LeadResult Result { get; set; }
        public Browser Browser { get; set; }
        public Driver Driver { get; set; }
        public string Account => Session.Config.Username;
        public string ToolName => Session.Name;

        public static string SessionPath(string code) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, code + ".session.json");

        public void AddLog(string message, string type, bool show)
        {
            var log = new Log { Type = type, Message = message };
            Session.Logs.Add(log);
            if (show) LstLog.Items.Insert(0, $"{log.Time:HH:mm:ss} [{type}] {message}");
        }

        public void SaveSession(bool showLog)
        {
            // Hands the current results and logs to the session before serializing, so the file
            // holds them.
            Session.SetData(Result.Datas, Session.Logs);
            var path = SessionPath(Session.Code);
            File.WriteAllText(path, JsonConvert.SerializeObject(Session, Formatting.Indented));
            // Runs after the write, so the file keeps each lead's earlier Progres value. Only the
            // leads in memory become 2.
            Result.Datas.ForEach(x => x.Progres = 2);
            if (showLog) AddLog(path, "Info", true);
        }

        /// <summary>
        /// Shows, for example, "Gofreeclassified.com - 4 seconds".
        /// </summary>
        public void ShowWaiting(int seconds) => Text = $"{ToolName} - {seconds} {BaseConfig<CT>.Current.Seconds}";

        public void StopScrape()
        {
            Session.IsProcessing = false;
            Text = ToolName;
        }
    }
}
