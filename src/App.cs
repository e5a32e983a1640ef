/*
 * Holds process-wide state and display text. It keeps a shared list of forms and a console logger
 * that stamps each line with the time of day and a bracketed type tag. A generic holder gives each
 * settings type one static instance, built with its parameterless constructor. CT holds the
 * English display strings, which the forms read through BaseConfig<CT>.Current.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Obsalin
{
    public static class App
    {
        public static List<Form> TranslateForms { get; } = new List<Form>();

        public static void Debug(string message, string type) => Console.WriteLine($"{DateTime.Now:HH:mm:ss} [{type}] {message}");
    }

    public class BaseConfig<T> where T : new()
    {
        /// <summary>
        /// Each closed type such as BaseConfig&lt;CT&gt; has its own Current. Assigning a new
        /// instance changes what every later reader sees.
        /// </summary>
        public static T Current { get; set; } = new T();
    }

    public class CT
    {
        public string Options { get; set; } = "Options";
        public string Filters { get; set; } = "Filters";
        public string Login { get; set; } = "Login";
        public string Username { get; set; } = "Username";
        public string Password { get; set; } = "Password";
        public string IsSaveOnlyHasPhone { get; set; } = "Save only leads that have a phone";
        public string Interval { get; set; } = "Interval";
        public string GetList { get; set; } = "Get list";
        public string GetDetail { get; set; } = "Get detail";
        public string NextPage { get; set; } = "Next page";
        public string Seconds { get; set; } = "seconds";
        public string FilterBlockedUrls { get; set; } = "Blocked URLs (one per line)";
        public string ResetDefault { get; set; } = "Reset to default";
        public string PhoneInitial { get; set; } = "phone initial";
        public string DetailDataNotFound { get; set; } = "Detail data not found";
        public string DuplicateData { get; set; } = "Duplicate data";
        public string Completed { get; set; } = "* completed";
    }
}
