/*
 * Helpers for WinForms tests: installs a forms synchronization context so continuations are posted
 * to the test thread's message queue, reads private instance fields by reflection, and pumps
 * messages until a condition holds, failing the test when the deadline passes first.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Obsalin.Tests
{
    static class Ui
    {
        public static void UseFormsContext() => SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());

        /// <summary>
        /// A misspelled name makes GetField return null, so the call throws instead of returning a
        /// default.
        /// </summary>
        public static T Field<T>(object form, string name) => (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        public static void PumpUntil(Func<bool> done, int seconds)
        {
            var deadline = DateTime.Now.AddSeconds(seconds);
            // Checks the condition before each pump, so an already-true condition returns without
            // processing any messages.
            while (!done() && DateTime.Now < deadline)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            // Re-evaluates rather than trusting the loop exit, so a condition that becomes true
            // right at the deadline still passes.
            Assert.True(done(), "timed out");
        }
    }
}
