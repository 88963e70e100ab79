using QuameRex.Utilities;
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace QuameRex.Models
{
    class Config
    {
        /// <summary>
        /// These fields are static, so every Config instance shares the same credentials, URL and
        /// storage ID.
        /// </summary>
        private static string app_id;
        private static string auth_token;
        private static string valvira_url;
        private static string storage_id;
        private static bool storage_created_this_session;
        private Logger logger = new Logger();
        private readonly string configLocation = GetConfigPath();

        private static string GetConfigPath()
        {
            string configPath = Path.Combine(
                Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles),
                    "Evsaria/Valvira Storage Gateway/"),
            "config.ini");

            return configPath;
        }

        private static string GenerateTemporaryConfigPath()
        {
            // Fractions of a second down to 100 ns keep two backups in a row apart, since File.Copy
            // refuses to overwrite an existing backup.
            string timeStamp = DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fffffff");

            string configPath = Path.Combine(
                                    Path.Combine(
                                        Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                        "Evsaria/ValviraStorageGateway/Data/ConfigBackups/"),
                                    $"config {timeStamp}.ini.bak");

            return configPath;
        }

        public string GetIsgLogFilePath()
        {
            // Check if the ISG config copy specifies an explicit location for the log file
            string logFile = GetLogFileName();

            // A non-empty log-filename in the config takes precedence over the derived path.
            if (!string.IsNullOrEmpty(logFile))
            {
                return logFile;
            } 

            // With storage ID "abc" the path ends in
            // "Evsaria/ValviraStorageGateway/abc/valvira_storage_gateway.log". Without one,
            // valvira_storage_gateway_service.log sits directly in ValviraStorageGateway.
            string storageId = GetStorageId(true);

            string logFileName = "valvira_storage_gateway_service.log";

            // Append the storageId to the location path but use "/"
            if (!string.IsNullOrEmpty(storageId))
            {
                storageId = $"{storageId}/";
                logFileName = "valvira_storage_gateway.log";
            }

            string logFilePath = Path.Combine(
                Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    $"Evsaria/ValviraStorageGateway/{storageId}"),
            logFileName);

            return logFilePath;
        }

        private string GetLogFileName()
        {
            return GetValueByKey("log-filename");
        }

        public string GetAppId(bool readFromDisk = false)
        {
            if (readFromDisk == true)
            {
                return GetValueByKey("app-id");
            }
            return app_id;
        }

        public string GetAuthToken(bool readFromDisk = false)
        {
            if (readFromDisk == true)
            {
                return GetValueByKey("auth-token");
            }
            return auth_token;
        }

        public string GetValviraUrl()
        {
            // Cached once a non-null value is read. A missing key leaves the field null, so the
            // file is read again on the next call. ResetMemory does not clear it.
            if (valvira_url == null)
            {
                valvira_url = Helpers.SerializeUrl(GetValueByKey("valvira-url"));
            }
            return valvira_url;
        }

        public string GetStorageId(bool readFromDisk = false)
        {
            if (readFromDisk == true)
            {
                return GetValueByKey("storage-id");
            }
            return storage_id;
        }

        public bool StorageCreatedThisSession { get => storage_created_this_session; set => storage_created_this_session = value; }

        private string GetValueByKey(string key)
        {
            // The file is reopened and scanned for every lookup, and the first matching key wins.
            // A missing file throws from File.OpenRead.
            using (var fileStream = File.OpenRead(configLocation))
            using (var streamReader = new StreamReader(fileStream, Encoding.UTF8, true, 128))
            {
                string line;
                while (!streamReader.EndOfStream)
                {
                    line = streamReader.ReadLine();
                    string[] tokens = line.Split('=');
                    // Only lines that split into exactly two parts count, so a value containing
                    // "=" is not matched. "[main]" and blank lines are skipped the same way.
                    // "app-id = x" yields "x".
                    if (tokens.Count() == 2 && tokens[0].Trim() == key)
                    {
                        return tokens[1].Trim();
                    }
                }
            }
            // An absent key returns null, which callers check with IsNullOrEmpty like an empty
            // value.
            return null;
        }

        public void SaveCredentialsToMemory(DataServices.AuthInfo credentials)
        {
            auth_token = credentials.token;
            app_id = credentials.app_id;
        }

        public void SaveStorageToMemory(DataServices.Storage storage, bool storageCreated)
        {
            storage_id = storage.id;
            storage_created_this_session = storageCreated;
        }

        /// <summary>
        /// valvira_url and storage_created_this_session keep their values.
        /// </summary>
        public void ResetMemory()
        {
            app_id = null;
            auth_token = null;
            storage_id = null;
        }

        // Make a copy of the current ISG config
        private bool MakeConfigBackup()
        {
            logger.info("Creating backup of current config");

            string backupConfigPath = GenerateTemporaryConfigPath();

            try
            {
                FileInfo f = new FileInfo(backupConfigPath);
                // Creates the ConfigBackups folder if needed. Create does nothing when the folder
                // already exists.
                f.Directory.Create();

                File.Copy(configLocation, backupConfigPath);
            }
            catch (Exception e)
            {
                logger.error($"Failed to make backup of configuration file to {backupConfigPath} Reason: {e.Message}");
                return false;
            }

            return true;
        }

        public bool WriteNewConfig()
        {
            // We need to be able to create backup of old config
            if (MakeConfigBackup() == false)
            {
                return false;
            }

            // Create new config file
            string[] newConfig ={
                "[main]\n\n",
                $"app-id = {app_id}\n\n",
                $"storage-id = {storage_id}\n\n",
                $"valvira-url = {valvira_url}\n\n",
                $"auth-token = {auth_token}\n\n",
                "sleep-time = 5\n\n",
                "max-transcoding-jobs = 2\n\n",
                @"image_magick_config = c:\ProgramData\Evsaria\ValviraStorageGateway\ImageMagickConfig" + "\n\n",
                "log-filename =\n\n",
                @"forbidden-dirs = c:\" + "\n"
            };

            // Each entry ends in "\n\n" and WriteAllLines adds a line break after each, so keys
            // are separated by blank lines. Values come from the static fields, and a null field
            // is written as an empty value. valvira_url is only set once GetValviraUrl has run.
            try
            {
                // WriteAllLines replaces the whole file, so any key not listed above is dropped.
                File.WriteAllLines(configLocation, newConfig);
            }
            catch (Exception e)
            {
                logger.error($"Could not write configuration file. Reason: {e.Message}");
                return false;
            }

            logger.info("Successfully wrote the config to the config.ini file");

            return true;
        }
    }
}
