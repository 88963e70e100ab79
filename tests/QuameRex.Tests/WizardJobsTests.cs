/*
 * Drives SetupWizard end to end through WizardDriver, against a ValviraServerProcess, checking
 * page changes, error labels, message box captions, and the exact requests the server printed.
 * Each test opens the server before the wizard, so the using blocks dispose the wizard first and
 * it closes while the server still answers. Several tests also call ValviraCommuncation or Config
 * directly, sharing the wizard's in-memory credentials to inspect or alter server state mid-run.
 */
using Newtonsoft.Json.Linq;
using QuameRex.Communcations;
using QuameRex.Models;
using QuameRex.Utilities;
using QuameRex.Views;
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace QuameRex.Tests
{
    public class WizardJobsTests : TestPlace
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so both folders are created under Work before
        /// every test; the second serves where a changed folder is needed.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Work, "share")).FullName;
        private readonly string otherFolder = Directory.CreateDirectory(Path.Combine(Work, "other share")).FullName;

        [Fact]
        public void OnlyAPowerUserGoesOn()
        {
            // The server is started with two users, and the first Next is expected to be refused
            // with the power-user message.
            using (var server = new ValviraServerProcess("viewer=standard", "admin=power"))
            using (var wizard = new WizardDriver())
            {
                wizard.Press("Next");
                Assert.True(WaitFor(() => wizard.Text("initialPageErrorText").StartsWith("You need to be a power user")));
                // The authenticate request must carry 64 uppercase letters or digits followed by
                // this machine's app instance id, and must get 200.
                Assert.Matches($"^GET /authenticate/[A-Z0-9]{{64}}/{Helpers.getAppInstanceId()} 200$", server.Served("GET /authenticate/"));

                // The second sign-in reaches secondPage, and the server must have served the login
                // page that redirects back to /authenticate/.
                Assert.True(wizard.SignIn());
                Assert.NotNull(server.Served("GET /login?next=/authenticate/"));
            }
        }

        [Fact]
        public void NewStorageFormIsCheckedThenCreated()
        {
            using (var server = new ValviraServerProcess())
            using (var wizard = new WizardDriver())
            {
                Assert.True(wizard.SignIn());
                wizard.Press("Next");
                // Pressing Next with an empty name and no folder must show both errors; a folder
                // that does not exist gets its own message and keeps the wizard on newStoragePage.
                wizard.Type("storageNameInput", "");
                wizard.Press("Next");
                Assert.True(wizard.Shows("errorLabelName"));
                Assert.Equal("Please select a folder to manage", wizard.Text("errorLabelLocalFolder"));
                wizard.Type("storageNameInput", "Studio");
                wizard.Type("localFolderInput", Path.Combine(folder, "missing"));
                wizard.Press("Next");
                Assert.Equal("Invalid folder, this path does not exists", wizard.Text("errorLabelLocalFolder"));
                Assert.Equal("newStoragePage", wizard.Page);

                Assert.True(wizard.FillNewStorage("Studio", folder));
                Assert.Equal("Studio", wizard.Text("lastPageNameValue"));
                Assert.Equal(folder, wizard.Text("lastPageFolderValue"));
                // Single also checks that the rejected attempts created no storage on the server.
                Assert.Equal(folder, new ValviraCommuncation().GetStorages().objects.Single().settings.mount_point);
            }
        }

        [Fact]
        public void RefusedCreateRestartsTheWizard()
        {
            using (var server = new ValviraServerProcess())
            using (var wizard = new WizardDriver())
            {
                Assert.True(wizard.SignIn());
                wizard.Press("Next");
                // The credentials are swapped for the refused token after sign-in, so only the
                // storage creation fails.
                new Config().SaveCredentialsToMemory(new DataServices.AuthInfo { app_id = "app", token = "refused" });
                wizard.FillNewStorage("Studio", folder);

                Assert.Equal("Failed to create storage", wizard.CloseMessageBox());
                Assert.True(wizard.WaitForPage("initialPage"));
                // After the failure the wizard must be usable again from the first page through to
                // the last.
                Assert.True(wizard.ToLastPage("Studio", folder));
            }
        }

        [Fact]
        public void BackAndChangeUpdatesTheSameStorage()
        {
            using (var server = new ValviraServerProcess())
            using (var wizard = new WizardDriver())
            {
                Assert.True(wizard.ToLastPage("Studio", folder));
                // A setting changed elsewhere, as on the advanced settings page, is left as it is.
                var config = new Config();
                var client = new HttpClient { BaseAddress = new Uri(server.Url) };
                client.DefaultRequestHeaders.Add("App-ID", config.GetAppId());
                client.DefaultRequestHeaders.Add("Auth-Token", config.GetAuthToken());
                string storagePath = "API/files/v1/storages/" + config.GetStorageId();
                // The PATCH uses the wizard's own app id and token, so the server treats it as the
                // same client.
                client.SendAsync(new HttpRequestMessage(new HttpMethod("PATCH"), storagePath) { Content = new StringContent("{\"settings\": {\"scan\": false}}") }).Wait();
                wizard.Press("Back");
                // Going back and changing name and folder must PATCH the existing storage: Single
                // rules out a second one, and scan stays false.
                Assert.True(wizard.FillNewStorage("Studio B", otherFolder));

                Assert.NotNull(server.Served("PATCH /API/files/v1/storages/"));
                var storage = JObject.Parse(client.GetStringAsync("API/files/v1/storages/?method=FILE").Result)["objects"].Single();
                Assert.Equal("Studio B", (string)storage["name"]);
                Assert.Equal(otherFolder, (string)storage["settings"]["mount_point"]);
                Assert.False((bool)storage["settings"]["scan"]);
            }
        }

        [Fact]
        public void ChoosingExistingDropsTheSessionsStorage()
        {
            using (var server = new ValviraServerProcess())
            using (var wizard = new WizardDriver())
            {
                Assert.True(wizard.SignIn());
                // A second storage is made outside the wizard, with a folder that does not exist,
                // and the flag is cleared so it is not counted as the session's.
                new ValviraCommuncation().CreateNewStorage("Remote", "/no/such/folder");
                new Config().StorageCreatedThisSession = false;
                wizard.Press("Next");
                Assert.True(wizard.FillNewStorage("Studio", folder));
                wizard.Press("Back");
                wizard.Press("Back");
                // Control changes go through Do because WinForms controls must be touched on their
                // UI thread.
                wizard.Do(() => ((RadioButton)wizard.Find("existingStorage")).Checked = true);
                // Next again before the list has loaded stays on the page.
                wizard.Do(() =>
                {
                    // Both clicks run in one Invoke on the UI thread, so the second happens before
                    // anything the first started can complete.
                    wizard.Press("Next");
                    wizard.Press("Next");
                });
                Assert.Equal("existingStoragePage", wizard.Page);

                // Choosing an existing storage must delete the Studio storage made earlier in this
                // session, which leaves only Remote in the dropdown.
                Assert.NotNull(server.Served("DELETE /API/files/v1/storages/"));
                Assert.True(WaitFor(() => wizard.On(() => ((ComboBox)wizard.Find("existingStoragesDropdown")).SelectedItem as string) == "Remote"));
                Assert.Equal(1, wizard.On(() => ((ComboBox)wizard.Find("existingStoragesDropdown")).Items.Count));
                Assert.True(wizard.Shows("existingStorageWarningIcon"));
                // The missing folder shows its warning icon and is still shown as the mount point.
                Assert.Equal("/no/such/folder", wizard.Text("storageMountPointLabel"));

                wizard.Press("Next");
                Assert.True(wizard.WaitForPage("lastPage"));
                // The last page shows the chosen storage's folder, not the folder typed earlier.
                Assert.Equal("/no/such/folder", wizard.Text("lastPageFolderValue"));
            }
        }

        [Fact]
        public void NoStoragesGoesBackToPageTwo()
        {
            using (var server = new ValviraServerProcess())
            using (var wizard = new WizardDriver())
            {
                Assert.True(wizard.SignIn());
                wizard.Do(() => ((RadioButton)wizard.Find("existingStorage")).Checked = true);
                wizard.Press("Next");

                // With no storages on the server, choosing existing shows this message box and
                // returns to secondPage.
                Assert.Equal("No ISG storages found", wizard.CloseMessageBox());
                Assert.True(wizard.WaitForPage("secondPage"));
            }
        }

        [Fact]
        public void AdvancedSettingsOpensTheStoragePage()
        {
            using (var server = new ValviraServerProcess())
            using (var wizard = new WizardDriver())
            {
                Assert.True(wizard.ToLastPage("Studio", folder));
                wizard.Press("Advanced Settings...");

                string id = new ValviraCommuncation().GetStorages().objects.Single().id;
                // Pressing the button must lead to a GET of that storage's admin settings page on
                // the server.
                Assert.NotNull(server.Served($"GET /admin/storages/{id}/settings 200"));
            }
        }

        [Fact]
        public void FinishWritesConfigAndRestartsTheService()
        {
            string backups = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Evsaria/ValviraStorageGateway/Data/ConfigBackups");
            using (var server = new ValviraServerProcess())
            using (var wizard = new WizardDriver())
            {
                Assert.True(wizard.ToLastPage("Studio", folder));
                string storageId = new ValviraCommuncation().GetStorages().objects.Single().id;
                // Setting the status to Stopped first means a later Running can only come from
                // Finish.
                File.WriteAllText(ServiceFile("status"), "Stopped");
                int before = Directory.GetFiles(backups).Length;
                // The window is closed right after Finish, while every worker thread is still busy.
                var busy = new ManualResetEventSlim();
                // All 100 work items block until busy is set, which happens only after Finish and
                // Close have both run on the UI thread.
                for (int i = 0; i < 100; i++)
                {
                    ThreadPool.QueueUserWorkItem(_ => busy.Wait());
                }
                wizard.Do(() =>
                {
                    wizard.Press("Finish");
                    wizard.Form.Close();
                });
                busy.Set();

                Assert.True(WaitFor(() => ServiceState("status") == "Running"));
                var config = new Config();
                // Finish must post for a new token for the app id it wrote, and must store that
                // token, the storage id and the server URL.
                Assert.NotNull(server.Served($"POST /API/auth/v1/apps/{config.GetAppId(true)}/token/ 201"));
                Assert.False(string.IsNullOrEmpty(config.GetAuthToken(true)));
                Assert.Equal(storageId, config.GetStorageId(true));
                Assert.Equal(server.Url, config.GetValviraUrl());
                // Exactly one new file must appear in ConfigBackups.
                Assert.Equal(before + 1, Directory.GetFiles(backups).Length);
                // Closing the window after Finish must not delete the storage, unlike Cancel
                // before Finish.
                Assert.Equal(0, server.Count("DELETE "));
            }
        }

        /// <summary>
        /// The app written into config.ini is kept only when its default user is power-user, the
        /// user the wizard signed in as.
        /// </summary>
        [Theory]
        [InlineData("power-user", true)]
        [InlineData("someone-else", false)]
        public void ConfiguredAppIsKeptOnlyForTheSignedInUser(string defaultUser, bool kept)
        {
            using (var server = new ValviraServerProcess())
            using (var wizard = new WizardDriver())
            {
                Assert.True(wizard.ToLastPage("Studio", folder));
                string appId = new ValviraCommuncation().CreateApplication("configured", defaultUser).id;
                WriteConfig($"app-id = {appId}", "storage-id =", $"valvira-url = {server.Url}", "auth-token =");
                File.WriteAllText(ServiceFile("status"), "Stopped");
                wizard.Press("Finish");

                Assert.True(WaitFor(() => ServiceState("status") == "Running"));
                Assert.Equal(kept, new Config().GetAppId(true) == appId);
                // The test's own CreateApplication accounts for one POST; when the app is not kept
                // the wizard posts a second, so the count is 2.
                Assert.Equal(kept ? 1 : 2, server.Count("POST /API/auth/v1/apps/ 201"));
                Assert.NotNull(server.Served($"POST /API/auth/v1/apps/{new Config().GetAppId(true)}/token/ 201"));
            }
        }

        [Fact]
        public void ClosingBeforeFinishDeletesTheStorage()
        {
            using (var server = new ValviraServerProcess())
            using (var wizard = new WizardDriver())
            {
                Assert.True(wizard.ToLastPage("Studio", folder));
                string id = new ValviraCommuncation().GetStorages().objects.Single().id;
                // Cancel before Finish must delete the storage made this session, with a 204
                // answer.
                wizard.Press("Cancel");

                Assert.NotNull(server.Served($"DELETE /API/files/v1/storages/{id}/ 204"));
            }
        }

        [Fact]
        public void LinkInTheMessageOpensTheBrowser()
        {
            using (var server = new ValviraServerProcess())
            using (var wizard = new WizardDriver())
            {
                // The private handler is called by reflection with a link to the server's help
                // path.
                MethodInfo clicked = typeof(SetupWizard).GetMethod("initialPageErrorText_LinkClicked", BindingFlags.NonPublic | BindingFlags.Instance);
                wizard.Do(() => clicked.Invoke(wizard.Form, new object[] { null, new LinkClickedEventArgs(server.Url + "help/pages/isg/windows") }));

                // The 404 only shows that the server has no such page; what counts is that the
                // link's request reached it.
                Assert.NotNull(server.Served("GET /help/pages/isg/windows 404"));
            }
        }
    }
}
