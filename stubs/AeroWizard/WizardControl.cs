// Stand-in for AeroWizard's WizardControl: a title with its icon, the selected page under its heading,
// and Back / Next (Finish on a finish page) / Cancel.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AeroWizard
{
    public class WizardControl : UserControl, ISupportInitialize
    {
        private readonly Stack<WizardPage> history = new Stack<WizardPage>();
        private readonly PictureBox titleIconBox = new PictureBox { Location = new Point(8, 8), Size = new Size(24, 24), SizeMode = PictureBoxSizeMode.StretchImage };
        private readonly Label titleLabel = new Label { Location = new Point(40, 10), AutoSize = true };
        private readonly Label headingLabel = new Label { Location = new Point(20, 40), AutoSize = true, Font = new Font(FontFamily.GenericSansSerif, 12F) };
        private readonly Panel pageHost = new Panel { Dock = DockStyle.Fill };
        private readonly Button backButton = new Button { Text = "Back", Size = new Size(80, 28) };
        private readonly Button nextButton = new Button { Text = "Next", Size = new Size(80, 28) };
        private readonly Button cancelButton = new Button { Text = "Cancel", Size = new Size(80, 28) };
        private Icon titleIcon;

        public event EventHandler Finished;
        public event EventHandler SelectedPageChanged;

        public WizardControl()
        {
            var header = new Panel { Dock = DockStyle.Top, Height = 72 };
            header.Controls.AddRange(new Control[] { titleIconBox, titleLabel, headingLabel });
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 44, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(8) };
            buttons.Controls.AddRange(new Control[] { cancelButton, nextButton, backButton });
            Controls.Add(pageHost);
            Controls.Add(header);
            Controls.Add(buttons);
            backButton.Click += (s, e) => GoBack();
            nextButton.Click += (s, e) => Next();
            // Closes the form directly with no event, unlike AeroWizard, which raises its
            // Cancelling event first and lets a handler stop the close.
            cancelButton.Click += (s, e) => FindForm()?.Close();
        }

        public List<WizardPage> Pages { get; } = new List<WizardPage>();

        public WizardPage SelectedPage { get; private set; }

        public string Title
        {
            get => titleLabel.Text;
            set => titleLabel.Text = value;
        }

        public Icon TitleIcon
        {
            get => titleIcon;
            set
            {
                titleIcon = value;
                titleIconBox.Image = value?.ToBitmap();
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            RestartPages();
        }

        /// <summary>
        /// Goes to page, or with null to the selected page's NextPage or else the next one in Pages.
        /// Unless skipCommit, the selected page is committed first and a cancelled commit stays.
        /// </summary>
        public void NextPage(WizardPage page = null, bool skipCommit = false)
        {
            if (!skipCommit && !SelectedPage.RaiseCommit())
            {
                return;
            }
            WizardPage target = page ?? SelectedPage.NextPage ?? Pages[Pages.IndexOf(SelectedPage) + 1];
            history.Push(SelectedPage);
            Show(target);
        }

        public void RestartPages()
        {
            history.Clear();
            if (Pages.Count > 0)
            {
                Show(Pages[0]);
            }
        }

        internal void UpdateButtons()
        {
            if (SelectedPage == null)
            {
                return;
            }
            backButton.Enabled = history.Count > 0;
            nextButton.Enabled = SelectedPage.AllowNext;
            nextButton.Text = SelectedPage.IsFinishPage ? "Finish" : "Next";
        }

        private void Next()
        {
            if (!SelectedPage.IsFinishPage)
            {
                NextPage();
            }
            else if (SelectedPage.RaiseCommit())
            {
                Finished?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Shows the previous page without raising a Rollback event on the page being left, unlike
        /// AeroWizard, which raises the page's Rollback when going back.
        /// </summary>
        private void GoBack()
        {
            if (history.Count > 0)
            {
                Show(history.Pop());
            }
        }

        private void Show(WizardPage page)
        {
            pageHost.Controls.Clear();
            page.Wizard = this;
            page.Dock = DockStyle.Fill;
            pageHost.Controls.Add(page);
            headingLabel.Text = page.Text;
            SelectedPage = page;
            UpdateButtons();
            SelectedPageChanged?.Invoke(this, EventArgs.Empty);
            page.RaiseInitialize();
        }
    }
}
