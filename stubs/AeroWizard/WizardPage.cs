// Stand-in for AeroWizard's WizardPage: one page of a WizardControl, shown with its Text as heading.
using System;
using System.Windows.Forms;

namespace AeroWizard
{
    public class WizardPageConfirmEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    public class WizardPageInitEventArgs : EventArgs
    {
    }

    public class WizardPage : Panel
    {
        private bool allowNext = true;

        public event EventHandler<WizardPageConfirmEventArgs> Commit;
        public event EventHandler<WizardPageInitEventArgs> Initialize;

        /// <summary>The page Next goes to; null means the next one in the wizard's Pages.</summary>
        public WizardPage NextPage { get; set; }

        public bool IsFinishPage { get; set; }

        public bool AllowNext
        {
            get => allowNext;
            set
            {
                allowNext = value;
                Wizard?.UpdateButtons();
            }
        }

        internal WizardControl Wizard { get; set; }

        /// <summary>Raises Commit and returns false when a handler cancels it.</summary>
        internal bool RaiseCommit()
        {
            var args = new WizardPageConfirmEventArgs();
            Commit?.Invoke(this, args);
            return !args.Cancel;
        }

        internal void RaiseInitialize()
        {
            Initialize?.Invoke(this, new WizardPageInitEventArgs());
        }
    }
}
