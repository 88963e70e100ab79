/*
 * Static helpers for the tray app. They make random strings and a persisted instance GUID,
 * normalize the service URL, and build JSON bodies that create or update a storage or create an
 * application. IsISGConfigred reads config.ini through Config to see whether credentials, storage
 * and URL are all set. Tool checks run cmd.exe and treat empty standard error as success, and
 * start-on-boot is switched by changing the service start mode and the logon task together.
 */
using QuameRex.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.Linq;

namespace QuameRex.Utilities
{
    class Helpers
    {
        /// <summary>
        /// One instance shared by every call to GenerateRandomString.
        /// </summary>
        private static Random random = new Random();

        /// <summary>
        /// Generates a random, alphanumeric string of the provided length
        /// </summary>
        /// <param name="length">The length of the string to generate</param>
        /// <returns>Random alphanumeric string with provided length</returns>
        public static string GenerateRandomString(int length)
        {
            // Repeat yields the 36-character alphabet length times and each copy gives one
            // character at a random index from 0 to 35, so length 4 might give "Q7Z0". Length 0
            // gives an empty string; a negative length makes Repeat throw.
            return new string(Enumerable.Repeat("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789", length)
                .Select(s => s[random.Next(s.Length)]).ToArray());
        }

        // If the app instance ID has not yet been generated, generate it and save in settings.
        // Return it
        public static string getAppInstanceId()
        {
            // Only an empty string counts as not yet generated; once a GUID is stored, every later
            // call returns that same value.
            if (Properties.Settings.Default.appInstanceId == "")
            {
                Properties.Settings.Default.appInstanceId = Guid.NewGuid().ToString();
            }
            // Save runs on every call, not only after a new GUID is made.
            Properties.Settings.Default.Save();
            return Properties.Settings.Default.appInstanceId;
        }

        // If the URL is not empty and does not end with a "/", add one.
        public static string SerializeUrl(string url)
        {
            // Null and empty come back unchanged, so IsISGConfigred still sees them as missing;
            // "a/b" becomes "a/b/", while "a/b/" stays as it is.
            if (string.IsNullOrEmpty(url))
            {
                return url;
            }
            if (!url.EndsWith("/"))
            {
                url = url + "/";
            }
            return url;
        }

        public static JObject CreateStorageJson(string name, string mountpoint)
        {
            JObject json = new JObject();

            JObject settings = new JObject();
            json.Add("settings", settings);
            json.Add("name", name);
            // purpose and method are fixed; only name and mount_point come from the caller.
            json.Add("purpose", "FILES");
            json.Add("method", "FILE");

            settings.Add("growing_files_threshold", 10);
            settings.Add("scan_interval_seconds", 5);
            settings.Add("mount_point", mountpoint);
            settings.Add("allow_access_outside_scan_directories", false);
            settings.Add("local_keyframe_creation", true);
            settings.Add("local_proxy_creation", true);
            settings.Add("upload_files", false);
            settings.Add("remote_path", "");
            settings.Add("read", true);
            settings.Add("write", true);
            settings.Add("delete", false);
            settings.Add("scan", true);
            settings.Add("enable_collection_directory_mapping", true);
            settings.Add("filename_is_external_id", false);
            settings.Add("sidecar_metadata_required", false);
            settings.Add("aggregate_identical_files", true);
            settings.Add("enable_directory_assets", false);
            settings.Add("title_includes_extension", true);

            return json;
        }

        /// <summary>
        /// The update body carries only name and mount_point, none of the other settings that
        /// CreateStorageJson sends.
        /// </summary>
        public static JObject UpdateStorageJson(string name, string mountpoint)
        {
            JObject json = new JObject();

            JObject settings = new JObject();
            json.Add("settings", settings);
            json.Add("name", name);

            settings.Add("mount_point", mountpoint);

            return json;
        }

        public static JObject CreateApplicationJson(string name, string defaultUserId)
        {
            JObject json = new JObject();
            json.Add("name", name);
            json.Add("default_user_id", defaultUserId);

            return json;
        }

        // Check if all necessary config values are present
        public static bool IsISGConfigred()
        {
            // app-id, auth-token and storage-id are read from config.ini on each call, and the
            // first missing one ends the check. The URL goes through GetValviraUrl, which keeps
            // the first value it reads in a static field, so a later edit of valvira-url is not
            // seen here.
            Config config = new Config();

            // In order to be able to fully init, the configuration must be present
            // Double-checking the existence of a bunch of config values

            // Check App ID
            if (string.IsNullOrEmpty(config.GetAppId(true)))
            {
                return false;
            }
            // Check auth token
            if (string.IsNullOrEmpty(config.GetAuthToken(true)))
            {
                return false;
            }
            // Check storage ID
            if (string.IsNullOrEmpty(config.GetStorageId(true)))
            {
                return false;
            }
            // Check application URL
            if (string.IsNullOrEmpty(config.GetValviraUrl()))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only standard error is redirected and captured. Reading it to the end before WaitForExit
        /// keeps the child from blocking on a full error pipe.
        /// </summary>
        private static string ExecuteCMDCommandAndReturnError(string arguments)
        {
            using (Process process = new Process
            {
                StartInfo =
                {
                    UseShellExecute = false,
                    RedirectStandardError = true,
                    CreateNoWindow = true,
                    FileName = "cmd.exe",
                    Arguments = arguments,
                    WindowStyle = ProcessWindowStyle.Hidden
                }
            })
            {
                process.Start();

                string error = process.StandardError.ReadToEnd();

                process.WaitForExit();

                return error;
            }
        }

        public static bool IsFFMPEGSetup()
        {
            // Success is judged only by empty standard error, not by exit code; if the command
            // cannot be found, cmd writes its message to standard error and the check returns
            // false.
            string error = ExecuteCMDCommandAndReturnError("/c ffmpeg -version");
            if (error == string.Empty)
            {
                return true;
            }
            return false;
        }

        public static bool IsImageMagickSetup()
        {
            string error = ExecuteCMDCommandAndReturnError("/c magick --version");
            if (error == string.Empty)
            {
                return true;
            }
            return false;
        }

        // Opens a URL or a file with its default program. On Unix, Process.Start cannot shell-execute
        // one, so xdg-open does it.
        public static void OpenWithDefaultProgram(string target)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                // The quotes keep a target that contains spaces as one argument.
                Process.Start(new ProcessStartInfo("xdg-open", $"\"{target}\"") { UseShellExecute = false });
            }
            else
            {
                Process.Start(target);
            }
        }

        /// <summary>
        /// Enabling sets the service to Automatic and registers the logon task; disabling sets
        /// Manual and deletes the task. Nothing is returned to the caller.
        /// </summary>
        public static void UpdateStartOnBootConfig(bool enabled)
        {
            if (enabled)
            {
                ISGServiceHelper.Enable();
                TaskHelper.Enable();
            }
            else
            {
                ISGServiceHelper.Disable();
                TaskHelper.Disable();
            }
        }
    }
}
