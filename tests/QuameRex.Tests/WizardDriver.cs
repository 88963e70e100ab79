using AeroWizard;
using QuameRex.Models;
using QuameRex.Views;
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace QuameRex.Tests
{
    /// <summary>
    /// Runs a SetupWizard on its own UI thread, as the tray app does, and works it as a user would:
    /// typing into its controls and pressing the wizard's buttons.
    /// </summary>
    sealed class WizardDriver : IDisposable
    {
        private readonly SetupWizard wizard;

        public WizardDriver()
        {
            var shown = new ManualResetEventSlim();
            SetupWizard created = null;
            var ui = new Thread(() =>
            {
                created = new SetupWizard();
                created.Shown += (s, e) => shown.Set();
                Application.Run(created);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            shown.Wait();
            wizard = created;
        }

        public SetupWizard Form => wizard;

        public T On<T>(Func<T> read) => (T)wizard.Invoke(read);

        public void Do(Action action) => wizard.Invoke(action);

        public Control Find(string name) => On(() => wizard.Controls.Find(name, true)[0]);

        public string Text(string name) => On(() => Find(name).Text);

        public bool Shows(string name) => On(() => Find(name).Visible);

        public string Page => On(() => ((WizardControl)Find("wizardControl")).SelectedPage.Name);

        public bool WaitForPage(string name) => TestPlace.WaitFor(() => Page == name);

        public void Type(string name, string text) => Do(() => Find(name).Text = text);

        /// <summary>Presses Back, Next, Finish or Cancel.</summary>
        public void Press(string button) => Do(() => FindButton(wizard, button).PerformClick());

        /// <summary>Waits for a message box over the wizard, closes it and returns its caption.</summary>
        public string CloseMessageBox()
        {
            Form box = null;
            TestPlace.WaitFor(() => (box = On(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != wizard))) != null);
            return On(() =>
            {
                box.Close();
                return box.Text;
            });
        }

        /// <summary>Signs in through the first page, as the browser stand-in's current user.</summary>
        public bool SignIn()
        {
            Press("Next");
            return WaitForPage("secondPage");
        }

        /// <summary>On the new storage page, fills in the form and goes on to the last page.</summary>
        public bool FillNewStorage(string name, string folder)
        {
            Type("storageNameInput", name);
            Type("localFolderInput", folder);
            Press("Next");
            return WaitForPage("lastPage");
        }

        /// <summary>Signs in and sets up a new storage.</summary>
        public bool ToLastPage(string name, string folder)
        {
            bool signedIn = SignIn();
            Press("Next");
            return signedIn && FillNewStorage(name, folder);
        }

        public void Dispose()
        {
            try
            {
                Do(() => wizard.Close());
            }
            catch (InvalidOperationException)
            {
                // The test has closed it already.
            }
            // The wizard's last background task ends by clearing the credentials in memory, which
            // the next test's wizard shares.
            TestPlace.WaitFor(() => new Config().GetAppId() == null, 10);
        }

        private static Button FindButton(Control parent, string text)
        {
            foreach (Control child in parent.Controls)
            {
                Button found = child as Button != null && child.Text == text ? (Button)child : FindButton(child, text);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
