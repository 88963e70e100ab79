/*
 * Runs a setup wizard that signs a user in, creates or picks a storage in the remote service, then
 * writes credentials and config and restarts the ISG service. Each page's Commit handler cancels
 * the default advance. Remote calls run on background tasks, which move the wizard themselves with
 * NextPage, marshalled to the UI thread through Invoke. The fields storageName and
 * storageLocalFolder carry the chosen storage from the commit handlers to lastPage_Initialize and
 * to app creation. The shared config object records whether a storage was created this session, so
 * later steps update or delete that storage instead of creating another.
 */
using QuameRex.Communcations;
using QuameRex.Models;
using static QuameRex.Models.DataServices;
using QuameRex.Utilities;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace QuameRex.Views
{
    public partial class SetupWizard : Form
    {
        Logger logger = new Logger();
        ValviraCommuncation valvira = new ValviraCommuncation();
        Config config = new Config();
        /// <summary>
        /// Replaced by the authenticated user after login; its id is compared with an app's default
        /// user when finishing and becomes the owner of any newly created app.
        /// </summary>
        User currentUser = new User();
        Storages storages = new Storages();
        /// <summary>
        /// Set by newStoragePage_Commit or existingStoragePage_Commit before lastPage is shown, and
        /// read by lastPage_Initialize and CreateNewAppAndToken.
        /// </summary>
        String storageName = "";
        String storageLocalFolder = "";

        /// <summary>
        /// False on the first login attempt; set to true after a failed or non-power login so the
        /// next AuthenticateNewUser call is asked to force a fresh login.
        /// </summary>
        private bool forcelogin = false;
        /// <summary>
        /// Set by lastPage_Finished; while false, disposing the wizard deletes any storage created
        /// this session.
        /// </summary>
        private bool wizardFinished = false;
        /// <summary>
        /// Filled once by ValidateLocalTranscoders in the constructor and passed later to
        /// SetupDefaultLocalTranscoder when a new storage is created.
        /// </summary>
        private bool is_ffmpeg_setup_locally = false;
        private bool is_imagemagick_setup_locally = false;

        public SetupWizard()
        {
            // The page Commit and Initialize events are attached here in code, after the designer
            // has built the pages.
            InitializeComponent();
            initialPage.Commit += initialPage_Commit;
            secondPage.Commit += secondPage_Commit;
            newStoragePage.Commit += newStoragePage_Commit;
            existingStoragePage.Commit += existingStoragePage_Commit;
            lastPage.Initialize += lastPage_Initialize;
            existingStoragePage.Initialize += existingStoragePage_Initialize;
            this.wizardControl.Finished += lastPage_Finished;
            this.wizardControl.Disposed += disposed_Triggerd;
            // Prefills the storage name from the Windows account name, so the account admin gives
            // "admin ISG".
            storageNameInput.Text = String.Format("{0} ISG", Environment.UserName);
            // Hides the mount-point warning until a dropdown selection decides whether it applies.
            SetStorageLocalFolderWarningValues(false, "");
            // Clears the session flag so a new wizard starts as if nothing had been created in the
            // remote service.
            config.StorageCreatedThisSession = false;
            // Runs before the form is shown, so any missing-transcoder message is already on the
            // first page when it opens.
            ValidateLocalTranscoders();
        }

        private void initialPage_Commit(object sender, AeroWizard.WizardPageConfirmEventArgs e)
        {
            initialPageErrorText.Visible = false;
            // The commit is always cancelled; the background task advances the wizard only after a
            // power user is confirmed.
            e.Cancel = true;
            // Blocks a second commit while login runs; every outcome below turns Next back on.
            initialPage.AllowNext = false;
            Task.Factory.StartNew(() => {
                this.Invoke((MethodInvoker)delegate {
                    loadingSpinner1.Visible = true; // runs on UI thread
                });
                // Blocks the background thread, not the UI thread, until the login result is
                // known.
                bool authenticated = Task.Run(() => valvira.AuthenticateNewUser(forcelogin)).GetAwaiter().GetResult();
                if (authenticated)
                {
                    currentUser = valvira.GetCurrentUser();
                    // Compared case-insensitively; a null type is treated as not a power user.
                    if (currentUser.type != null && currentUser.type.ToLower() == "power")
                    {
                        this.Invoke((MethodInvoker)delegate {
                            initialPage.AllowNext = true;
                            // A null target goes to the page's designer NextPage (secondPage);
                            // true skips the Commit event, which would otherwise cancel the move
                            // again.
                            wizardControl.NextPage(null, true);
                            // Brings the form back to the front after the browser used for login
                            // took focus.
                            Activate();
                            this.Focus();
                        });
                    }
                    else
                    {
                        logger.warning($"Current user is not a power user, will not proceed with the wizard. User is of type: {currentUser.type}");
                        this.Invoke((MethodInvoker)delegate {
                            initialPageErrorText.Visible = true;
                            initialPageErrorText.Text = "You need to be a power user to set up an valvira Storage Gateway. Click Next to log in as another user";
                            initialPage.AllowNext = true;
                        });
                        // Set after the message is shown, so the next click on Next forces a new
                        // login.
                        forcelogin = true;
                    }
                }
                else
                {
                    logger.warning("Could not authenticate the new user.");
                    this.Invoke((MethodInvoker)delegate {
                        initialPageErrorText.Visible = true;
                        initialPageErrorText.Text = "Authentication failed, did not receive valvira credentials. Click Next to try to log in as another user.";
                        initialPage.AllowNext = true;
                    });
                    forcelogin = true;
                }

                this.Invoke((MethodInvoker)delegate {
                    // Runs after every branch, so the spinner is hidden whether login succeeded or
                    // not.
                    loadingSpinner1.Visible = false; // runs on UI thread
                });
            });
        }

        private void secondPage_Commit(object sender, AeroWizard.WizardPageConfirmEventArgs e)
        {
            // secondPage has no designer NextPage, so the target is chosen here from the radio
            // buttons and the default move is cancelled.
            e.Cancel = true;
            if (newStorage.Checked) {
                // true skips this Commit handler, which would otherwise run again and cancel the
                // move.
                wizardControl.NextPage(newStoragePage, true);
            }
            else {
                wizardControl.NextPage(existingStoragePage, true);
            }
        }

        private void newStoragePage_Commit(object sender, AeroWizard.WizardPageConfirmEventArgs e)
        {
            // Always cancelled; on success the create or update task moves to lastPage itself.
            e.Cancel = true;
            if (validateNewStorageForm())
            {
                // Copied from the inputs before the background work so lastPage_Initialize and the
                // remote calls use the values that passed validation.
                storageName = storageNameInput.Text;
                storageLocalFolder = localFolderInput.Text;
                // Disabled while the remote call runs; both HandleCreateNewStorage and
                // HandleUpdateStorage turn it back on in every outcome.
                newStoragePage.AllowNext = false;
                // Going back and committing this page again updates the storage made earlier in
                // this session instead of creating a second one in valvira.
                if(!config.StorageCreatedThisSession)
                {
                    // We never created a storage this session, so go and create storage in valvira
                    HandleCreateNewStorage();
                }
                else
                {
                    // A new storage was already created in the current session. So update existing storage in valvira
                    HandleUpdateStorage();
                }
            }
            else {
                // The error labels set by validateNewStorageForm stay visible and the wizard stays
                // on this page.
                logger.info("New storage form not valid. Will not go to next page in the wizard");
            }

        }

        /// <summary>
        /// Not cancelled once a storage is selected, so the designer NextPage (lastPage) is used.
        /// lastPage_Initialize reads storageName and storageLocalFolder, so they are set here first.
        /// </summary>
        private void existingStoragePage_Commit(object sender, AeroWizard.WizardPageConfirmEventArgs e)
        {
            // Nothing is selected while the list loads or when it is empty, so stay on the page.
            if (existingStoragesDropdown.SelectedItem == null)
            {
                e.Cancel = true;
                return;
            }
            var selectedStorage = GetSelectedStorage();
            // Stored only in memory here; it reaches disk when lastPage_Finished calls
            // WriteNewConfig.
            config.SaveStorageToMemory(selectedStorage, false);
            storageName = selectedStorage.name;
            storageLocalFolder = selectedStorage.settings.mount_point;
        }

        private void lastPage_Initialize(object sender, AeroWizard.WizardPageInitEventArgs e)
        {
            // Initialize is raised on each entry to the page, so going back and choosing again
            // shows the current values.
            lastPageNameValue.Text = storageName;
            lastPageFolderValue.Text = storageLocalFolder;
        }

        private void existingStoragePage_Initialize(object sender, AeroWizard.WizardPageInitEventArgs e)
        {
            // Runs on every entry to the page, so the list is rebuilt each time and a storage
            // created earlier this session is removed first.
            Task.Factory.StartNew(() => {
                this.Invoke((MethodInvoker)delegate {
                    existingStoragesDropdown.Items.Clear();
                    loadingSpinner2.Visible = true;
                });

                // Handle the scenario where user opens step 2, with choice of creating a new storage and then changes to the choice of using an existing storage
                // because that would maybe leave a storage inside valvira, which the user does not want. 
                string deleted_storage_id = string.Empty;
                if (config.StorageCreatedThisSession)
                {
                    // The returned id is used below to keep the just-deleted storage out of the
                    // list fetched afterwards.
                    deleted_storage_id = valvira.DeleteStorage();
                    config.StorageCreatedThisSession = false;
                }

                // Blocks the background thread until the list arrives; UI updates below go through
                // Invoke.
                storages = Task.Run(() => valvira.GetStorages()).GetAwaiter().GetResult();
                // A null or empty list shows an error and sends the wizard back to secondPage,
                // skipping that page's commit.
                if (storages.objects == null || storages.objects.Length == 0)
                {
                    this.Invoke((MethodInvoker)delegate {
                        logger.warning("No storages fnd in valvira, reverting wizard to second page");
                        MessageBox.Show(this, "There are no storages with type FILE in valvira", "No ISG storages found", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        wizardControl.NextPage(secondPage, true);
                    });
                }
                else
                {
                    foreach (Models.DataServices.Storage storage in storages.objects)
                    {
                        // Each name is added with its own Invoke; a storage whose id matches the
                        // deleted one is skipped.
                        this.Invoke((MethodInvoker)delegate {
                            // In case this storage is already deleted (created) during this wizard session, dont show it in the drop down list.
                            if(storage.id != deleted_storage_id)
                            {
                                existingStoragesDropdown.Items.Add(storage.name); // runs on UI thread
                            }
                        });
                    }
                    this.Invoke((MethodInvoker)delegate {
                        // Setting the index raises SelectedIndexChanged, which refreshes the
                        // mount-point warning, and makes SelectedItem non-null so the commit can
                        // proceed.
                        existingStoragesDropdown.SelectedIndex = 0; // Default to showing the first in the list
                    });
                }
                this.Invoke((MethodInvoker)delegate {
                    loadingSpinner2.Visible = false; // runs on UI thread
                });
            });
        }

        private void lastPage_Finished(object sender, EventArgs e)
        {
            // Set before the background work so a dispose that follows does not delete the
            // storage.
            wizardFinished = true;
            Task.Factory.StartNew(() => {
                string appId = config.GetAppId(true);
                // Credentials are chosen by a decision chain: no app id, or an app owned by
                // another user, creates a new app and token; an app with no token or a rejected
                // token gets a new token; otherwise the stored token is kept.
                if (appId == "")
                {
                    logger.info("No app-id in config.ini Going to create new app and token in valvira");
                    if (!CreateNewAppAndToken())
                    {
                        logger.error("Failed to create new app and/or token.");
                    }
                }
                else
                {
                    Appplication appInValvira = valvira.GetAppplication(appId);
                    // When the stored app belongs to another user, a new app is created for the
                    // current user.
                    if (appInValvira.default_user_id != currentUser.id)
                    {
                        logger.info("Application is not tied to the current user. Going to create new token and app in valvira.");
                        if (!CreateNewAppAndToken())
                        {
                            logger.error("Failed to create new app and/or token.");
                        }
                    }
                    else
                    {
                        if (config.GetAuthToken(true) == "")
                        {
                            logger.error("No token find in config.ini. Going to create new token.");
                            CreateNewTokenForApp(appInValvira.id);
                        }
                        else
                        {
                            // A storage list request serves as a token check: a null objects array
                            // is taken to mean the stored token is not accepted.
                            if (valvira.GetStorages().objects == null)
                            {
                                logger.info("invalid token from config.ini, will create a new one.");
                                CreateNewTokenForApp(appInValvira.id);
                            }
                            else
                            {
                                logger.info("valid token found in the config.ini.");
                            }
                        }
                    }
                }
                // Save the new config to disk
                if (!config.WriteNewConfig())
                {
                    this.Invoke((MethodInvoker)delegate {
                        MessageBox.Show(this, "Failed to backup or update the config.ini file. See logs for more information. Will not proceed", "Configuration error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    });
                }

                // Restart the ISG service
                ISGServiceHelper.Restart();
                // Checked right after the restart; a stopped service is logged and reported, and
                // nothing else is retried.
                if (!ISGServiceHelper.IsRunning())
                {
                    string errorMessage = "Failed to start the ISG service, will not start syncing any files. See logs for more information";
                    logger.error(errorMessage);
                    this.Invoke((MethodInvoker)delegate {
                        MessageBox.Show(this, errorMessage, "ERROR: Not able to start ISG service", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    });
                }
                // Runs at the end of every path, clearing the in-memory config once the finish
                // steps are done.
                config.ResetMemory();
            });
        }

        private void CreateNewTokenForApp(string app_id)
        {
            // Keeps the existing app and only issues a new token, stored in memory until
            // WriteNewConfig saves it.
            AuthInfo newToken = valvira.CreateToken(app_id);
            config.SaveCredentialsToMemory(newToken);
        }

        /// <summary>
        /// Called from the background task in lastPage_Finished, so its dialogs go through Invoke.
        /// </summary>
        private bool CreateNewAppAndToken()
        {
            // Create a new app
            Appplication newApp = valvira.CreateApplication(storageName, currentUser.id);
            // A null id marks a failed creation; false is returned before any token request and
            // nothing is saved.
            if (newApp.id == null)
            {
                this.Invoke((MethodInvoker)delegate {
                    MessageBox.Show(this, "Failed to create a new app in valvira", "Configuration error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                });
                return false;
            }
            // Create a new token
            AuthInfo newToken = valvira.CreateToken(newApp.id);
            if (newToken.token == null)
            {
                this.Invoke((MethodInvoker)delegate {
                    MessageBox.Show(this, "Failed to create a new token in valvira", "Configuration error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                });
                return false;
            }
            // Credentials reach memory only when both the app and the token were created.
            config.SaveCredentialsToMemory(newToken);
            return true;
        }

        /// <summary>
        /// Raised when the wizard control is disposed with the form, whether or not the wizard was
        /// finished.
        /// </summary>
        private void disposed_Triggerd(object sender, EventArgs e)
        {
            // If user did not reach the last page, remove the storage from valvira and reset the config in memory.
            if(!wizardFinished)
            {
                // Runs in the background, so closing the form does not wait for the remote delete.
                Task.Factory.StartNew(() => {
                    if (config.StorageCreatedThisSession)
                    {
                        valvira.DeleteStorage();
                        config.StorageCreatedThisSession = false;
                    }
                    config.ResetMemory();
                });
            }
        }

        /// <summary>
        /// Checks every field rather than stopping at the first failure, so all error labels are
        /// updated in one pass.
        /// </summary>
        private bool validateNewStorageForm()
        {
            bool is_valid = true;
            // Only the exact empty string fails; a name made of spaces passes.
            if(storageNameInput.Text == "")
            {
                errorLabelName.Visible = true;
                is_valid = false;
            }
            else
            {
                errorLabelName.Visible = false;
            }

            if (localFolderInput.Text == "")
            {
                errorLabelLocalFolder.Text = "Please select a folder to manage";
                errorLabelLocalFolder.Visible = true;
                is_valid = false;
            }
            else if (!Directory.Exists(localFolderInput.Text))
            {
                errorLabelLocalFolder.Text = "Invalid folder, this path does not exists";
                errorLabelLocalFolder.Visible = true;
                is_valid = false;
            }
            else
            {
                errorLabelLocalFolder.Visible = false;
            }
            return is_valid;
        }

        private void WizardControl1_SelectedPageChanged(object sender, EventArgs e)
        {

        }

        private void ChooseLocalFolder_Click(object sender, EventArgs e)
        {
            using (var fbd = new FolderBrowserDialog())
            {
                DialogResult result = fbd.ShowDialog();
                // Cancelling the dialog or getting a blank path leaves the current text untouched.
                if (result == DialogResult.OK && !string.IsNullOrWhiteSpace(fbd.SelectedPath))
                {
                    localFolderInput.Text = fbd.SelectedPath;
                }
            }
        }

        private void AdvancedSettingsBtn_Click(object sender, EventArgs e)
        {
            valvira.OpenStorageSettingsPage();
        }

        private void HandleCreateNewStorage()
        {
            // Shown on the UI thread before the task starts, because this method is called from
            // the commit handler.
            loadingSpinnerNewStorage.Visible = true;
            Task.Factory.StartNew(() => {
                // The transcoder defaults are set up only after the storage exists.
                bool storageCreated = Task.Run(() => valvira.CreateNewStorage(storageName, storageLocalFolder)).GetAwaiter().GetResult();
                if (storageCreated)
                {
                    bool localTranscodersSetup = Task.Run(() => valvira.SetupDefaultLocalTranscoder(is_ffmpeg_setup_locally, is_imagemagick_setup_locally)).GetAwaiter().GetResult();
                    // A transcoder failure only warns; the wizard still moves on to lastPage.
                    if (!localTranscodersSetup)
                    {
                        this.Invoke((MethodInvoker)delegate {
                            MessageBox.Show(this, "Local keyframe and proxy creations may not work, you can still proceed with setup.", "Error setting up local transcoders", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        });
                    }
                    // If storage was created go to the last page of the wizard.
                    this.Invoke((MethodInvoker)delegate {
                        // true skips newStoragePage_Commit, which would otherwise cancel this
                        // move.
                        wizardControl.NextPage(lastPage, true);                        
                        newStoragePage.AllowNext = true;
                    });
                }
                else
                {
                    logger.error("Unable to create storage. Will reset wizard.");
                    this.Invoke((MethodInvoker)delegate {
                        MessageBox.Show(this, "Could not create storage in valvira. See logs for more information.", "Failed to create storage", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        newStoragePage.AllowNext = true;
                        // On failure the wizard goes back to its first page instead of staying on
                        // the form.
                        wizardControl.RestartPages();
                    });
                }
                this.Invoke((MethodInvoker)delegate {
                    loadingSpinnerNewStorage.Visible = false;
                });
            });
        }

        private void HandleUpdateStorage()
        {
            Task.Factory.StartNew(() => {
                // Updates the storage whose id is held in config from earlier in this session,
                // using the current name and folder.
                bool storage_updated = Task.Run(() => valvira.UpdateStorage(storageName, storageLocalFolder, config.GetStorageId(false))).GetAwaiter().GetResult();
                if (storage_updated)
                {
                    // If storage was updated go to the last page of the wizard.
                    this.Invoke((MethodInvoker)delegate {
                        newStoragePage.AllowNext = true;
                        wizardControl.NextPage(lastPage, true);
                    });
                }
                else
                {
                    logger.error("Unable to update storage. Will reset wizard.");
                    this.Invoke((MethodInvoker)delegate {
                        MessageBox.Show(this, "Could not update storage in valvira. See logs for more information.", "Failed to update storage", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        newStoragePage.AllowNext = true;
                        wizardControl.RestartPages();
                    });
                }
            });
        }

        private void ExistingStoragesDropdown_SelectedIndexChanged(object sender, EventArgs e)
        {
            string mountPoint = GetSelectedStorageMountPoint();
            // The warning shows when the mount point is not an existing local folder; an empty
            // mount point gives Directory.Exists("") as false, so the warning shows with an empty
            // path.
            SetStorageLocalFolderWarningValues(!Directory.Exists(mountPoint), mountPoint);
        }

        private string GetSelectedStorageMountPoint()
        {
            // A null mount point is turned into "" so callers always receive a string.
            Models.DataServices.Storage selected_storage = GetSelectedStorage();
            // This would happen if the storage is of a non-supports StorageType like s3, google_cloud_storage etc.
            if (selected_storage.settings.mount_point != null)
            {
                return selected_storage.settings.mount_point;
            }
            return "";
        }

        /// <summary>
        /// Matches the selected name against the loaded list and needs a non-null SelectedItem;
        /// with duplicate names the last match wins, and with no match an empty new Storage is
        /// returned.
        /// </summary>
        private Models.DataServices.Storage GetSelectedStorage()
        {
            Models.DataServices.Storage storage = new Models.DataServices.Storage();
            foreach (var item in storages.objects)
            {
                if (item.name == existingStoragesDropdown.SelectedItem.ToString())
                {
                    storage = item;
                }
            }
            return storage;
        }

        /// <summary>
        /// The four warning controls are always shown or hidden together; the path text is set even
        /// while hidden.
        /// </summary>
        private void SetStorageLocalFolderWarningValues(bool visible, string path)
        {
            selectedISGInfo.Visible = visible;
            pathLabel.Visible = visible;
            storageMountPointLabel.Visible = visible;
            existingStorageWarningIcon.Visible = visible;
            this.storageMountPointLabel.Text = path;
        }

        private void ValidateLocalTranscoders()
        {
            // Both checks run, and exactly one of three messages is chosen: both missing, FFMPEG
            // missing, or ImageMagick missing; with both found nothing is set.
            is_ffmpeg_setup_locally = Helpers.IsFFMPEGSetup();
            is_imagemagick_setup_locally = Helpers.IsImageMagickSetup();
            // The help address in this text is shown in a RichTextBox, which detects URLs by
            // default, so clicking it raises initialPageErrorText_LinkClicked.
            string moreInfoText = "See: https://app.storagegateway.example/help/pages/isg/windows for more information. Restart the application after installing the transcoders to be able to detect them";
            if (!is_ffmpeg_setup_locally && !is_imagemagick_setup_locally)
            {
                string errorText = $"Could not load FFMPEG and ImageMagick, local transcoding will not be setup.\n{moreInfoText}";
                initialPageErrorText.Visible = true;
                initialPageErrorText.Text = errorText;                
            }
            else if (!is_ffmpeg_setup_locally)
            {
                string errorText = $"Could not load FFMPEG, local FFMPEG transcoding will not be setup.\n{moreInfoText}";
                initialPageErrorText.Visible = true;
                initialPageErrorText.Text = errorText;
            }
            else if (!is_imagemagick_setup_locally)
            {
                string errorText = $"Could not load ImageMagick, local ImageMagick transcoding will not be setup.\n{moreInfoText}";
                initialPageErrorText.Visible = true;
                initialPageErrorText.Text = errorText;
            }
        }

        private void initialPageErrorText_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            // Opens the clicked link text with the system's default program.
            Helpers.OpenWithDefaultProgram(e.LinkText);
        }
    }
}
