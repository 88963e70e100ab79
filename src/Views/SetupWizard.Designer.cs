namespace QuameRex.Views
{
    partial class SetupWizard
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetupWizard));
            this.wizardControl = new AeroWizard.WizardControl();
            this.initialPage = new AeroWizard.WizardPage();
            this.loadingSpinner1 = new System.Windows.Forms.PictureBox();
            this.initialProgressBar = new System.Windows.Forms.ProgressBar();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.largeImageBox = new System.Windows.Forms.PictureBox();
            this.initialPageErrorText = new System.Windows.Forms.RichTextBox();
            this.secondPage = new AeroWizard.WizardPage();
            this.existingStorage = new System.Windows.Forms.RadioButton();
            this.newStorage = new System.Windows.Forms.RadioButton();
            this.secondPageProgressBar = new System.Windows.Forms.ProgressBar();
            this.newStoragePage = new AeroWizard.WizardPage();
            this.loadingSpinnerNewStorage = new System.Windows.Forms.PictureBox();
            this.errorLabelLocalFolder = new System.Windows.Forms.Label();
            this.errorLabelName = new System.Windows.Forms.Label();
            this.newStorageProgressbar = new System.Windows.Forms.ProgressBar();
            this.chooseLocalFolder = new System.Windows.Forms.Button();
            this.localFolderInput = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.storageNameLabel = new System.Windows.Forms.Label();
            this.storageNameInput = new System.Windows.Forms.TextBox();
            this.existingStoragePage = new AeroWizard.WizardPage();
            this.loadingSpinner2 = new System.Windows.Forms.PictureBox();
            this.existingStorageWarningIcon = new System.Windows.Forms.PictureBox();
            this.storageMountPointLabel = new System.Windows.Forms.Label();
            this.pathLabel = new System.Windows.Forms.Label();
            this.selectedISGInfo = new System.Windows.Forms.RichTextBox();
            this.existingStorageProgress = new System.Windows.Forms.ProgressBar();
            this.existingStorageTextbox = new System.Windows.Forms.RichTextBox();
            this.existingStoragesDropdown = new System.Windows.Forms.ComboBox();
            this.lastPage = new AeroWizard.WizardPage();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lastPageFolderValue = new System.Windows.Forms.Label();
            this.lastPageNameValue = new System.Windows.Forms.Label();
            this.advancedSettingsBtn = new System.Windows.Forms.Button();
            this.lastPageTextInfo = new System.Windows.Forms.RichTextBox();
            this.lastPageLabelLocalFolder = new System.Windows.Forms.Label();
            this.lastPageLabelName = new System.Windows.Forms.Label();
            this.lastPageProgressbar = new System.Windows.Forms.ProgressBar();
            this.pageSetupDialog1 = new System.Windows.Forms.PageSetupDialog();
            ((System.ComponentModel.ISupportInitialize)(this.wizardControl)).BeginInit();
            this.initialPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.loadingSpinner1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.largeImageBox)).BeginInit();
            this.secondPage.SuspendLayout();
            this.newStoragePage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.loadingSpinnerNewStorage)).BeginInit();
            this.existingStoragePage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.loadingSpinner2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.existingStorageWarningIcon)).BeginInit();
            this.lastPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // wizardControl
            // 
            this.wizardControl.BackColor = System.Drawing.Color.White;
            this.wizardControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizardControl.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wizardControl.Location = new System.Drawing.Point(0, 0);
            this.wizardControl.Name = "wizardControl";
            this.wizardControl.Pages.Add(this.initialPage);
            this.wizardControl.Pages.Add(this.secondPage);
            this.wizardControl.Pages.Add(this.newStoragePage);
            this.wizardControl.Pages.Add(this.existingStoragePage);
            this.wizardControl.Pages.Add(this.lastPage);
            this.wizardControl.Size = new System.Drawing.Size(597, 445);
            this.wizardControl.TabIndex = 0;
            this.wizardControl.Text = "Wizard Title";
            this.wizardControl.Title = "valvira Storage Gateway Wizard";
            this.wizardControl.TitleIcon = ((System.Drawing.Icon)(resources.GetObject("wizardControl.TitleIcon")));
            this.wizardControl.SelectedPageChanged += new System.EventHandler(this.WizardControl1_SelectedPageChanged);
            // 
            // initialPage
            // 
            this.initialPage.Controls.Add(this.loadingSpinner1);
            this.initialPage.Controls.Add(this.initialProgressBar);
            this.initialPage.Controls.Add(this.textBox1);
            this.initialPage.Controls.Add(this.largeImageBox);
            this.initialPage.Controls.Add(this.initialPageErrorText);
            this.initialPage.Name = "initialPage";
            this.initialPage.NextPage = this.secondPage;
            this.initialPage.Size = new System.Drawing.Size(550, 271);
            this.initialPage.TabIndex = 0;
            this.initialPage.Text = "Configure valvira Storage Gateway to get started";
            // 
            // loadingSpinner1
            // 
            this.loadingSpinner1.Image = global::QuameRex.Properties.Resources.loading_big;
            this.loadingSpinner1.Location = new System.Drawing.Point(231, 168);
            this.loadingSpinner1.Name = "loadingSpinner1";
            this.loadingSpinner1.Size = new System.Drawing.Size(50, 50);
            this.loadingSpinner1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.loadingSpinner1.TabIndex = 5;
            this.loadingSpinner1.TabStop = false;
            this.loadingSpinner1.Visible = false;
            // 
            // initialProgressBar
            // 
            this.initialProgressBar.Location = new System.Drawing.Point(19, 241);
            this.initialProgressBar.Name = "initialProgressBar";
            this.initialProgressBar.Size = new System.Drawing.Size(482, 15);
            this.initialProgressBar.TabIndex = 3;
            // 
            // textBox1
            // 
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox1.Location = new System.Drawing.Point(82, 140);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(336, 20);
            this.textBox1.TabIndex = 1;
            this.textBox1.Text = "A browser will open for you to login to valvira";
            // 
            // largeImageBox
            // 
            this.largeImageBox.Image = global::QuameRex.Properties.Resources.valvira_large;
            this.largeImageBox.Location = new System.Drawing.Point(82, 0);
            this.largeImageBox.Name = "largeImageBox";
            this.largeImageBox.Size = new System.Drawing.Size(318, 137);
            this.largeImageBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.largeImageBox.TabIndex = 0;
            this.largeImageBox.TabStop = false;
            // 
            // initialPageErrorText
            // 
            this.initialPageErrorText.BackColor = System.Drawing.SystemColors.Window;
            this.initialPageErrorText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.initialPageErrorText.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.initialPageErrorText.ForeColor = System.Drawing.Color.Red;
            this.initialPageErrorText.Location = new System.Drawing.Point(19, 161);
            this.initialPageErrorText.Name = "initialPageErrorText";
            this.initialPageErrorText.ReadOnly = true;
            this.initialPageErrorText.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.initialPageErrorText.Size = new System.Drawing.Size(482, 82);
            this.initialPageErrorText.TabIndex = 1;
            this.initialPageErrorText.Text = "";
            this.initialPageErrorText.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.initialPageErrorText_LinkClicked);
            // 
            // secondPage
            // 
            this.secondPage.Controls.Add(this.existingStorage);
            this.secondPage.Controls.Add(this.newStorage);
            this.secondPage.Controls.Add(this.secondPageProgressBar);
            this.secondPage.Name = "secondPage";
            this.secondPage.Size = new System.Drawing.Size(550, 271);
            this.secondPage.TabIndex = 1;
            this.secondPage.Text = "Setup Valvira Storage Gateway";
            // 
            // existingStorage
            // 
            this.existingStorage.AutoSize = true;
            this.existingStorage.Location = new System.Drawing.Point(35, 86);
            this.existingStorage.Name = "existingStorage";
            this.existingStorage.Size = new System.Drawing.Size(294, 24);
            this.existingStorage.TabIndex = 6;
            this.existingStorage.Text = "Choose existing valvira Storage Gateway";
            this.existingStorage.UseVisualStyleBackColor = true;
            // 
            // newStorage
            // 
            this.newStorage.AutoSize = true;
            this.newStorage.Checked = true;
            this.newStorage.Location = new System.Drawing.Point(35, 55);
            this.newStorage.Name = "newStorage";
            this.newStorage.Size = new System.Drawing.Size(259, 24);
            this.newStorage.TabIndex = 5;
            this.newStorage.TabStop = true;
            this.newStorage.Text = "Setup new valvira Storage Gateway";
            this.newStorage.UseVisualStyleBackColor = true;
            // 
            // secondPageProgressBar
            // 
            this.secondPageProgressBar.Location = new System.Drawing.Point(19, 236);
            this.secondPageProgressBar.Name = "secondPageProgressBar";
            this.secondPageProgressBar.Size = new System.Drawing.Size(482, 15);
            this.secondPageProgressBar.TabIndex = 4;
            this.secondPageProgressBar.Value = 33;
            // 
            // newStoragePage
            // 
            this.newStoragePage.Controls.Add(this.loadingSpinnerNewStorage);
            this.newStoragePage.Controls.Add(this.errorLabelLocalFolder);
            this.newStoragePage.Controls.Add(this.errorLabelName);
            this.newStoragePage.Controls.Add(this.newStorageProgressbar);
            this.newStoragePage.Controls.Add(this.chooseLocalFolder);
            this.newStoragePage.Controls.Add(this.localFolderInput);
            this.newStoragePage.Controls.Add(this.label1);
            this.newStoragePage.Controls.Add(this.storageNameLabel);
            this.newStoragePage.Controls.Add(this.storageNameInput);
            this.newStoragePage.Name = "newStoragePage";
            this.newStoragePage.Size = new System.Drawing.Size(550, 271);
            this.newStoragePage.TabIndex = 2;
            this.newStoragePage.Text = "Setup new valvira Storage Gateway";
            // 
            // loadingSpinnerNewStorage
            // 
            this.loadingSpinnerNewStorage.Image = global::QuameRex.Properties.Resources.loading_big;
            this.loadingSpinnerNewStorage.Location = new System.Drawing.Point(227, 165);
            this.loadingSpinnerNewStorage.Name = "loadingSpinnerNewStorage";
            this.loadingSpinnerNewStorage.Size = new System.Drawing.Size(50, 50);
            this.loadingSpinnerNewStorage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.loadingSpinnerNewStorage.TabIndex = 12;
            this.loadingSpinnerNewStorage.TabStop = false;
            this.loadingSpinnerNewStorage.Visible = false;
            // 
            // errorLabelLocalFolder
            // 
            this.errorLabelLocalFolder.AutoSize = true;
            this.errorLabelLocalFolder.ForeColor = System.Drawing.Color.Red;
            this.errorLabelLocalFolder.Location = new System.Drawing.Point(112, 108);
            this.errorLabelLocalFolder.Name = "errorLabelLocalFolder";
            this.errorLabelLocalFolder.Size = new System.Drawing.Size(225, 20);
            this.errorLabelLocalFolder.TabIndex = 7;
            this.errorLabelLocalFolder.Text = "Please select a folder to manage";
            this.errorLabelLocalFolder.Visible = false;
            // 
            // errorLabelName
            // 
            this.errorLabelName.AutoSize = true;
            this.errorLabelName.ForeColor = System.Drawing.Color.Red;
            this.errorLabelName.Location = new System.Drawing.Point(112, 54);
            this.errorLabelName.Name = "errorLabelName";
            this.errorLabelName.Size = new System.Drawing.Size(165, 20);
            this.errorLabelName.TabIndex = 6;
            this.errorLabelName.Text = "Name cannot be empty";
            this.errorLabelName.Visible = false;
            // 
            // newStorageProgressbar
            // 
            this.newStorageProgressbar.Location = new System.Drawing.Point(19, 236);
            this.newStorageProgressbar.Name = "newStorageProgressbar";
            this.newStorageProgressbar.Size = new System.Drawing.Size(482, 15);
            this.newStorageProgressbar.TabIndex = 5;
            this.newStorageProgressbar.Value = 66;
            // 
            // chooseLocalFolder
            // 
            this.chooseLocalFolder.Location = new System.Drawing.Point(420, 78);
            this.chooseLocalFolder.Name = "chooseLocalFolder";
            this.chooseLocalFolder.Size = new System.Drawing.Size(79, 30);
            this.chooseLocalFolder.TabIndex = 4;
            this.chooseLocalFolder.Text = "Choose";
            this.chooseLocalFolder.UseVisualStyleBackColor = true;
            this.chooseLocalFolder.Click += new System.EventHandler(this.ChooseLocalFolder_Click);
            // 
            // localFolderInput
            // 
            this.localFolderInput.Location = new System.Drawing.Point(116, 78);
            this.localFolderInput.Name = "localFolderInput";
            this.localFolderInput.Size = new System.Drawing.Size(298, 27);
            this.localFolderInput.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 78);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(93, 20);
            this.label1.TabIndex = 2;
            this.label1.Text = "Local Folder:";
            // 
            // storageNameLabel
            // 
            this.storageNameLabel.AutoSize = true;
            this.storageNameLabel.Location = new System.Drawing.Point(57, 27);
            this.storageNameLabel.Name = "storageNameLabel";
            this.storageNameLabel.Size = new System.Drawing.Size(52, 20);
            this.storageNameLabel.TabIndex = 1;
            this.storageNameLabel.Text = "Name:";
            // 
            // storageNameInput
            // 
            this.storageNameInput.Location = new System.Drawing.Point(115, 24);
            this.storageNameInput.Name = "storageNameInput";
            this.storageNameInput.Size = new System.Drawing.Size(299, 27);
            this.storageNameInput.TabIndex = 0;
            // 
            // existingStoragePage
            // 
            this.existingStoragePage.Controls.Add(this.loadingSpinner2);
            this.existingStoragePage.Controls.Add(this.existingStorageWarningIcon);
            this.existingStoragePage.Controls.Add(this.storageMountPointLabel);
            this.existingStoragePage.Controls.Add(this.pathLabel);
            this.existingStoragePage.Controls.Add(this.selectedISGInfo);
            this.existingStoragePage.Controls.Add(this.existingStorageProgress);
            this.existingStoragePage.Controls.Add(this.existingStorageTextbox);
            this.existingStoragePage.Controls.Add(this.existingStoragesDropdown);
            this.existingStoragePage.Name = "existingStoragePage";
            this.existingStoragePage.NextPage = this.lastPage;
            this.existingStoragePage.Size = new System.Drawing.Size(550, 271);
            this.existingStoragePage.TabIndex = 3;
            this.existingStoragePage.Text = "Choose existing valvira Storage Gateway";
            // 
            // loadingSpinner2
            // 
            this.loadingSpinner2.Image = global::QuameRex.Properties.Resources.loading_big;
            this.loadingSpinner2.Location = new System.Drawing.Point(222, 145);
            this.loadingSpinner2.Name = "loadingSpinner2";
            this.loadingSpinner2.Size = new System.Drawing.Size(50, 50);
            this.loadingSpinner2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.loadingSpinner2.TabIndex = 11;
            this.loadingSpinner2.TabStop = false;
            this.loadingSpinner2.Visible = false;
            // 
            // existingStorageWarningIcon
            // 
            this.existingStorageWarningIcon.Image = global::QuameRex.Properties.Resources.sign_warning_icon;
            this.existingStorageWarningIcon.Location = new System.Drawing.Point(75, 155);
            this.existingStorageWarningIcon.Name = "existingStorageWarningIcon";
            this.existingStorageWarningIcon.Size = new System.Drawing.Size(40, 40);
            this.existingStorageWarningIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.existingStorageWarningIcon.TabIndex = 10;
            this.existingStorageWarningIcon.TabStop = false;
            // 
            // storageMountPointLabel
            // 
            this.storageMountPointLabel.AutoSize = true;
            this.storageMountPointLabel.Location = new System.Drawing.Point(176, 198);
            this.storageMountPointLabel.Name = "storageMountPointLabel";
            this.storageMountPointLabel.Size = new System.Drawing.Size(145, 20);
            this.storageMountPointLabel.TabIndex = 9;
            this.storageMountPointLabel.Text = "PLACEHOLDER TEXT";
            // 
            // pathLabel
            // 
            this.pathLabel.AutoSize = true;
            this.pathLabel.Location = new System.Drawing.Point(130, 198);
            this.pathLabel.Name = "pathLabel";
            this.pathLabel.Size = new System.Drawing.Size(40, 20);
            this.pathLabel.TabIndex = 8;
            this.pathLabel.Text = "Path:";
            // 
            // selectedISGInfo
            // 
            this.selectedISGInfo.BackColor = System.Drawing.SystemColors.Window;
            this.selectedISGInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.selectedISGInfo.Location = new System.Drawing.Point(134, 139);
            this.selectedISGInfo.Name = "selectedISGInfo";
            this.selectedISGInfo.ReadOnly = true;
            this.selectedISGInfo.Size = new System.Drawing.Size(333, 56);
            this.selectedISGInfo.TabIndex = 7;
            this.selectedISGInfo.Text = "The selected ISG does not point to a local folder. If this is a network folder make sure it is mounted";
            // 
            // existingStorageProgress
            // 
            this.existingStorageProgress.Location = new System.Drawing.Point(19, 236);
            this.existingStorageProgress.Name = "existingStorageProgress";
            this.existingStorageProgress.Size = new System.Drawing.Size(482, 15);
            this.existingStorageProgress.TabIndex = 6;
            this.existingStorageProgress.Value = 66;
            // 
            // existingStorageTextbox
            // 
            this.existingStorageTextbox.BackColor = System.Drawing.SystemColors.Window;
            this.existingStorageTextbox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.existingStorageTextbox.Location = new System.Drawing.Point(53, 36);
            this.existingStorageTextbox.Name = "existingStorageTextbox";
            this.existingStorageTextbox.ReadOnly = true;
            this.existingStorageTextbox.Size = new System.Drawing.Size(437, 53);
            this.existingStorageTextbox.TabIndex = 2;
            this.existingStorageTextbox.Text = "Your local valvira Storage Gateway will be configured to synchronize with this one:";
            // 
            // existingStoragesDropdown
            // 
            this.existingStoragesDropdown.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.existingStoragesDropdown.FormattingEnabled = true;
            this.existingStoragesDropdown.Location = new System.Drawing.Point(53, 95);
            this.existingStoragesDropdown.Name = "existingStoragesDropdown";
            this.existingStoragesDropdown.Size = new System.Drawing.Size(414, 28);
            this.existingStoragesDropdown.TabIndex = 1;
            this.existingStoragesDropdown.SelectedIndexChanged += new System.EventHandler(this.ExistingStoragesDropdown_SelectedIndexChanged);
            // 
            // lastPage
            // 
            this.lastPage.Controls.Add(this.pictureBox1);
            this.lastPage.Controls.Add(this.lastPageFolderValue);
            this.lastPage.Controls.Add(this.lastPageNameValue);
            this.lastPage.Controls.Add(this.advancedSettingsBtn);
            this.lastPage.Controls.Add(this.lastPageTextInfo);
            this.lastPage.Controls.Add(this.lastPageLabelLocalFolder);
            this.lastPage.Controls.Add(this.lastPageLabelName);
            this.lastPage.Controls.Add(this.lastPageProgressbar);
            this.lastPage.IsFinishPage = true;
            this.lastPage.Name = "lastPage";
            this.lastPage.Size = new System.Drawing.Size(550, 271);
            this.lastPage.TabIndex = 4;
            this.lastPage.Text = "valvira storage Gateway configured";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::QuameRex.Properties.Resources.sign_warning_icon;
            this.pictureBox1.Location = new System.Drawing.Point(17, 35);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(25, 25);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 14;
            this.pictureBox1.TabStop = false;
            // 
            // lastPageFolderValue
            // 
            this.lastPageFolderValue.AutoSize = true;
            this.lastPageFolderValue.Location = new System.Drawing.Point(147, 40);
            this.lastPageFolderValue.Name = "lastPageFolderValue";
            this.lastPageFolderValue.Size = new System.Drawing.Size(147, 20);
            this.lastPageFolderValue.TabIndex = 13;
            this.lastPageFolderValue.Text = "PLACEHOLDER PATH";
            // 
            // lastPageNameValue
            // 
            this.lastPageNameValue.AutoSize = true;
            this.lastPageNameValue.Location = new System.Drawing.Point(147, 13);
            this.lastPageNameValue.Name = "lastPageNameValue";
            this.lastPageNameValue.Size = new System.Drawing.Size(154, 20);
            this.lastPageNameValue.TabIndex = 11;
            this.lastPageNameValue.Text = "PLACEHOLDER NAME";
            // 
            // advancedSettingsBtn
            // 
            this.advancedSettingsBtn.Location = new System.Drawing.Point(19, 194);
            this.advancedSettingsBtn.Name = "advancedSettingsBtn";
            this.advancedSettingsBtn.Size = new System.Drawing.Size(179, 29);
            this.advancedSettingsBtn.TabIndex = 10;
            this.advancedSettingsBtn.Text = "Advanced Settings...";
            this.advancedSettingsBtn.UseVisualStyleBackColor = true;
            this.advancedSettingsBtn.Click += new System.EventHandler(this.AdvancedSettingsBtn_Click);
            // 
            // lastPageTextInfo
            // 
            this.lastPageTextInfo.BackColor = System.Drawing.SystemColors.Window;
            this.lastPageTextInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lastPageTextInfo.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lastPageTextInfo.Location = new System.Drawing.Point(19, 82);
            this.lastPageTextInfo.Name = "lastPageTextInfo";
            this.lastPageTextInfo.ReadOnly = true;
            this.lastPageTextInfo.Size = new System.Drawing.Size(482, 120);
            this.lastPageTextInfo.TabIndex = 9;
            this.lastPageTextInfo.Text = "valvira Storage Gateway will now start and your files and folders will soon be available in valvira\n\nFor more settings like excluded file patterns, please check the advanced settings before proceeding.\n";
            // 
            // lastPageLabelLocalFolder
            // 
            this.lastPageLabelLocalFolder.AutoSize = true;
            this.lastPageLabelLocalFolder.Location = new System.Drawing.Point(48, 40);
            this.lastPageLabelLocalFolder.Name = "lastPageLabelLocalFolder";
            this.lastPageLabelLocalFolder.Size = new System.Drawing.Size(93, 20);
            this.lastPageLabelLocalFolder.TabIndex = 8;
            this.lastPageLabelLocalFolder.Text = "Local Folder:";
            // 
            // lastPageLabelName
            // 
            this.lastPageLabelName.AutoSize = true;
            this.lastPageLabelName.Location = new System.Drawing.Point(89, 13);
            this.lastPageLabelName.Name = "lastPageLabelName";
            this.lastPageLabelName.Size = new System.Drawing.Size(52, 20);
            this.lastPageLabelName.TabIndex = 7;
            this.lastPageLabelName.Text = "Name:";
            // 
            // lastPageProgressbar
            // 
            this.lastPageProgressbar.Location = new System.Drawing.Point(19, 236);
            this.lastPageProgressbar.Name = "lastPageProgressbar";
            this.lastPageProgressbar.Size = new System.Drawing.Size(482, 15);
            this.lastPageProgressbar.TabIndex = 6;
            this.lastPageProgressbar.Value = 100;
            // 
            // SetupWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(597, 445);
            this.Controls.Add(this.wizardControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "SetupWizard";
            this.Text = "SetupWizard";
            ((System.ComponentModel.ISupportInitialize)(this.wizardControl)).EndInit();
            this.initialPage.ResumeLayout(false);
            this.initialPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.loadingSpinner1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.largeImageBox)).EndInit();
            this.secondPage.ResumeLayout(false);
            this.secondPage.PerformLayout();
            this.newStoragePage.ResumeLayout(false);
            this.newStoragePage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.loadingSpinnerNewStorage)).EndInit();
            this.existingStoragePage.ResumeLayout(false);
            this.existingStoragePage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.loadingSpinner2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.existingStorageWarningIcon)).EndInit();
            this.lastPage.ResumeLayout(false);
            this.lastPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        private AeroWizard.WizardControl wizardControl;
        private AeroWizard.WizardPage initialPage;
        private AeroWizard.WizardPage secondPage;
        private System.Windows.Forms.PictureBox largeImageBox;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.PageSetupDialog pageSetupDialog1;
        private System.Windows.Forms.ProgressBar initialProgressBar;
        private System.Windows.Forms.ProgressBar secondPageProgressBar;
        private System.Windows.Forms.RadioButton existingStorage;
        private System.Windows.Forms.RadioButton newStorage;
        private AeroWizard.WizardPage newStoragePage;
        private AeroWizard.WizardPage existingStoragePage;
        private System.Windows.Forms.Label storageNameLabel;
        private System.Windows.Forms.TextBox storageNameInput;
        private System.Windows.Forms.Button chooseLocalFolder;
        private System.Windows.Forms.TextBox localFolderInput;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ProgressBar newStorageProgressbar;
        private System.Windows.Forms.Label errorLabelName;
        private System.Windows.Forms.Label errorLabelLocalFolder;
        private AeroWizard.WizardPage lastPage;
        private System.Windows.Forms.ProgressBar lastPageProgressbar;
        private System.Windows.Forms.RichTextBox lastPageTextInfo;
        private System.Windows.Forms.Label lastPageLabelLocalFolder;
        private System.Windows.Forms.Label lastPageLabelName;
        private System.Windows.Forms.Button advancedSettingsBtn;
        private System.Windows.Forms.Label lastPageNameValue;
        private System.Windows.Forms.Label lastPageFolderValue;
        private System.Windows.Forms.ComboBox existingStoragesDropdown;
        private System.Windows.Forms.RichTextBox existingStorageTextbox;
        private System.Windows.Forms.ProgressBar existingStorageProgress;
        private System.Windows.Forms.RichTextBox selectedISGInfo;
        private System.Windows.Forms.Label storageMountPointLabel;
        private System.Windows.Forms.Label pathLabel;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox existingStorageWarningIcon;
        private System.Windows.Forms.PictureBox loadingSpinner1;
        private System.Windows.Forms.PictureBox loadingSpinner2;
        private System.Windows.Forms.PictureBox loadingSpinnerNewStorage;
        private System.Windows.Forms.RichTextBox initialPageErrorText;
    }
}
