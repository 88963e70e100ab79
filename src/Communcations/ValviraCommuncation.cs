/*
 * Talks to a remote HTTP API for login, storages, transcoders, users and applications, blocking on
 * each async call through .Result so every method runs synchronously. Each call builds a fresh
 * HttpClient from getStandardHTTPClient, which reads the base URL and the App-ID and Auth-Token
 * headers from the shared Config at that moment. AuthenticateNewUser is the entry point when no
 * credentials exist yet: it opens the browser with a random token, then polls with no credentials
 * until the server returns them, and saves them to Config for every later call. Storage-scoped
 * calls (delete, transcoder attach, settings page) take the storage id from Config rather than
 * from a parameter. Failures are logged and turned into false, an empty string or a freshly
 * constructed model object instead of being thrown.
 */
using QuameRex.Models;
using static QuameRex.Models.DataServices;
using QuameRex.Utilities;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Helpers = QuameRex.Utilities.Helpers;

namespace QuameRex.Communcations
{
    class ValviraCommuncation
    {
        /// <summary>
        /// Every method reads the base URL, credentials and storage id from this one Config
        /// instance, so values saved into it by one call are what the next call sends.
        /// </summary>
        private Config config = new Config();
        private Logger logger = new Logger();

        /// <summary>
        /// Headers are copied from Config when the client is built, so a client made before
        /// credentials are saved will not carry them. Only the credential polling passes false,
        /// because at that point there is no token to send yet.
        /// </summary>
        private HttpClient getStandardHTTPClient(Boolean addCredentials = true)
        {
            HttpClient client = new HttpClient();
            client.BaseAddress = new Uri(config.GetValviraUrl());
            if (addCredentials == true)
            {
                client.DefaultRequestHeaders.Add("App-ID", config.GetAppId(false));
                client.DefaultRequestHeaders.Add("Auth-Token", config.GetAuthToken(false));
            }
            return client;
        }

        public bool CreateNewStorage(string name, string mountpoint)
        {           
            var client = getStandardHTTPClient();
            // Asks the server for a JSON reply, which the DataContractJsonSerializer below
            // expects.
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            try
            {                
                var content = new StringContent(JsonConvert.SerializeObject(Helpers.CreateStorageJson(name, mountpoint)), Encoding.UTF8, "application/json");
                var task = client.PostAsync("API/files/v1/storages/", content);
                // .Result blocks the calling thread until the POST finishes; a network failure or
                // timeout is raised here and lands in the catch block.
                var response = task.Result;                
                // A non-2xx status throws here, so nothing is parsed or saved and the method
                // returns false.
                response.EnsureSuccessStatusCode();
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(Storage));
                using (var responseStream = response.Content.ReadAsStreamAsync().Result)
                {
                    Storage storage = (Storage)serializer.ReadObject(responseStream);
                    // The parsed storage is kept in Config, which is where DeleteStorage,
                    // AddTranscoder and OpenStorageSettingsPage later read the storage id from.
                    config.SaveStorageToMemory(storage, true);
                } 
                return true;
            }
            catch (Exception ex)
            {
                logger.error($"create new storage failed. Reason: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// Unlike the other storage calls, the target id comes from the caller, not from Config.
        /// Only the status is checked; the response body is not read.
        /// </summary>
        public bool UpdateStorage(string name, string mountpoint, string storage_id)
        {           
            var client = getStandardHTTPClient();
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(Helpers.UpdateStorageJson(name, mountpoint)), Encoding.UTF8, "application/json");
                // PATCH is sent through a hand-built HttpRequestMessage with a custom HttpMethod
                // instead of a verb-specific helper.
                var request = new HttpRequestMessage(new HttpMethod("PATCH"), string.Format("API/files/v1/storages/{0}", storage_id)) { Content = content };
                var task = client.SendAsync(request);
                var response = task.Result;
                response.EnsureSuccessStatusCode();
            }
            catch (Exception ex)
            {
                logger.error($"update storage: {storage_id} failed. Reason: {ex.Message} ");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the deleted storage id on success and string.Empty on any failure, so a caller
        /// can tell the outcome apart by testing for an empty result.
        /// </summary>
        public string DeleteStorage()
        {
            var client = getStandardHTTPClient();
            // The path keeps a trailing slash after the id, matching the create and list
            // endpoints.
            string location = string.Format("API/files/v1/storages/{0}/", config.GetStorageId(false));
            try
            {
                var task = client.DeleteAsync(location);
                task.Result.EnsureSuccessStatusCode();
                logger.info($"Successfully deleted storage {config.GetStorageId(false)}");
            }
            catch (Exception ex)
            {
                logger.error($"Failed to delete storage {config.GetStorageId(false)} Reason: {ex.Message}");
                return string.Empty;
            }
            return config.GetStorageId(false);
        }

        public Storages GetStorages()
        {
            logger.info($"Getting storages from valvira");
            // Starts as an empty Storages so a failed request still returns a usable object
            // instead of null.
            Storages storages = new Storages();
            var client = getStandardHTTPClient();
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            try
            {
                // Asks only for FILE storages sorted by name, one page of at most 100. On an error
                // status or any exception the empty Storages created above is returned.
                var response = client.GetAsync("API/files/v1/storages/?sort=name,asc&method=FILE&per_page=100").Result;
                response.EnsureSuccessStatusCode();
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(Storages));
                using (var responseStream = response.Content.ReadAsStreamAsync().Result)
                {
                    storages = (Storages)serializer.ReadObject(responseStream);
                }
            }
            catch (Exception ex)
            {
                logger.error($"Failed to get storages Reason: {ex.Message}");
            }
            return storages;
        }

        /// <summary>
        /// Attaches at most one local FFmpeg and at most one local ImageMagick transcoder from the
        /// server's list to the current storage. With both flags false there is nothing to do, and
        /// it reports success without any request.
        /// </summary>
        public bool SetupDefaultLocalTranscoder(Boolean addFFMPEG, Boolean addImageMagick)
        {
            if (!addFFMPEG && !addImageMagick)
            {
                return true;
            }
            var client = getStandardHTTPClient();            
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            try
            {                                
                var response = client.GetAsync("API/files/v1/transcoders/").Result;                
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(Transcoders));
                using (var responseStream = response.Content.ReadAsStreamAsync().Result)
                {
                    Transcoders transcoders = (Transcoders)serializer.ReadObject(responseStream);
                    // The flags are inverted into "done" markers: true means the kind is either
                    // not wanted or already handled. Example: addFFMPEG true, addImageMagick false
                    // gives ffmpeg=false, imageMagick=true, so only the first local ffmpeg
                    // transcoder is attached.
                    var ffmpeg = !addFFMPEG;
                    var imageMagick = !addImageMagick;

                    bool allgood = true;
                    // Transcoders whose settings are not local are skipped entirely, and type is
                    // compared in lower case, so "FFmpeg" and "ffmpeg" both match.
                    foreach (Transcoder t in transcoders.objects)
                    {
                        if (t.settings.local)
                        {
                            //add the first local ffmpeg transcoder
                            if (!ffmpeg && t.type.ToLower() == "ffmpeg")
                            {

                                if(!AddTranscoder(t))
                                {
                                    // A failed attach still marks its kind as handled, so no
                                    // second transcoder of that type is tried; the overall result
                                    // becomes false.
                                    allgood = false;
                                }
                                ffmpeg = true;

                            } //add the first local image magick transcoder
                            else if (!imageMagick && t.type.ToLower() == "imagemagick")
                            {
                                if (!AddTranscoder(t))
                                {
                                    allgood = false;
                                }
                                imageMagick = true;
                            } // if we found the first ffmpeg and imagemagic transcoder no need to continue parsing in this loop
                            else if (ffmpeg && imageMagick)
                            {
                                // The break only runs when a further local transcoder is reached
                                // after both kinds are done; otherwise the loop simply runs to the
                                // end of the list.
                                break;
                            }
                        }
                    }
                    // Also true when the list held no matching local transcoder, since allgood
                    // only turns false on a failed attach.
                    return allgood;
                }
            }
            catch (Exception ex)
            {
                logger.error($"Setting up transcoders failed. Reason: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// Links one existing transcoder to the storage whose id is in Config by PUTting to the
        /// storage's transcoder path; true only on a success status.
        /// </summary>
        private Boolean AddTranscoder(Transcoder transcoder)
        {            
            var client = getStandardHTTPClient();            
            var location = String.Format("API/files/v1/storages/{0}/transcoders/{1}", config.GetStorageId(false), transcoder.id);
            try
            {
                // The PUT carries an empty body labelled as JSON; the transcoder id in the URL is
                // the whole request.
                var content = new StringContent("", Encoding.UTF8, "application/json");
                var task = client.PutAsync(location, content);
                task.Result.EnsureSuccessStatusCode();
                logger.info($"Added transcoder: {transcoder.id} to storage: {config.GetStorageId(false)}");
                return true;
            }
            catch (Exception ex)
            {
                logger.error($"Failed to add transcoder:{transcoder.id} to storage: {config.GetStorageId(false)}. Reason {ex.Message}");
                return false;
            }
        }

        public void OpenStorageSettingsPage()
        {
            // Builds an absolute admin URL by string concatenation, relying on GetValviraUrl
            // ending in a slash, and hands it to the default program rather than to HttpClient.
            var settingspage = config.GetValviraUrl() + $"admin/storages/{config.GetStorageId(false)}/settings"; 
            logger.info($"Opening advance storage settings page with url: {settingspage}");
            Helpers.OpenWithDefaultProgram(settingspage);
        }

        public bool AuthenticateNewUser(bool forcelogin)
        {
            // Opens the browser first, then blocks while polling for up to 40 attempts with
            // 3-second sleeps, roughly two minutes plus request time, before giving up with false.
            return getValviraCredentials(OpenBrowserForLogin(forcelogin));
        }

        private string OpenBrowserForLogin(bool forceLogin)
        {
            string valviraUrl = config.GetValviraUrl();
            var id = Helpers.getAppInstanceId();
            // The same 64-character random token goes into the browser URL and into the polling
            // URL returned below, which is what ties the browser login to this poll.
            var token = Helpers.GenerateRandomString(64);
            string forceseeloginas = "";
            if (forceLogin)
            {
                // When a fresh login is forced, the page path is prefixed with login?next=/ ahead
                // of the authenticate segment.
                forceseeloginas = "login?next=/";
            }
            // The base URL is joined with no separator, so GetValviraUrl must end with "/". That
            // same trailing slash lets the relative "API/..." paths resolve under BaseAddress
            // instead of replacing its last segment.
            Helpers.OpenWithDefaultProgram($"{valviraUrl}{forceseeloginas}authenticate/{token}/{id}");
            logger.info("Opened browser for user to log in. Will start polling for user details");
            // The polling URL is absolute, so it is used as given instead of being resolved
            // against BaseAddress.
            string url = string.Format("{0}API/auth/v1/apps/external/auth/{1}/", valviraUrl, token);
            return url;
        }

        private bool getValviraCredentials(string secreturl)
        {
            // No App-ID or Auth-Token headers are added, since those credentials are exactly what
            // this loop is waiting for.
            var client = getStandardHTTPClient(false);
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            // 40 tries with a 3-second sleep after each failure bound the wait; the loop exits
            // early on the first successful fetch.
            for (int i = 0; i < 40; i++)
            {
                try
                {
                    //see if we got a result back from the api calls
                    var t = client.GetAsync(secreturl);
                    var response = t.Result;
                    // A non-success status, such as before the user has finished logging in, is
                    // handled like a network error: logged, then a sleep and another try.
                    response.EnsureSuccessStatusCode();
                    DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(AuthInfo));
                    using (var responseStream = response.Content.ReadAsStreamAsync().Result)
                    {
                        // Once parsed, the credentials are stored in Config, so clients built
                        // after this point send them as headers.
                        var authInfo = (AuthInfo)serializer.ReadObject(responseStream);
                        //saving the credentials to memory
                        config.SaveCredentialsToMemory(authInfo);                        
                    }
                    return true;
                }
                catch (Exception)
                {
                    logger.info("getValviraCredentials could not fetch credentials. Sleeping for 3 seconds and then tries again");
                    Thread.Sleep(3000);
                }
            }            
            return false;
        }

        public User GetCurrentUser()
        {
            var client = getStandardHTTPClient();
            // A default User is returned if the request or parsing fails, so callers get an object
            // rather than null but cannot tell failure from the return type alone.
            User user = new User();
            try
            {
                // This request sets no Accept header, unlike the other JSON calls in this class.
                var task = client.GetAsync("API/users/v1/users/current/");
                var response = task.Result;
                response.EnsureSuccessStatusCode();
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(User));
                using (var responseStream = response.Content.ReadAsStreamAsync().Result)
                {
                    user = (User)serializer.ReadObject(responseStream);                    
                }
            }
            catch (Exception ex)
            {
                logger.error($"Failed to get current user. Reason: {ex.Message}");
            }
            return user;
        }
        /// <summary>
        /// Posts a JSON body built from name and user_id to the apps endpoint and returns the
        /// parsed application, or a new empty Appplication on failure.
        /// </summary>
        public Appplication CreateApplication(string name, string user_id)
        {
            logger.info("Creating new application");
            var client = getStandardHTTPClient();
            Appplication application = new Appplication();
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(Helpers.CreateApplicationJson(name, user_id)), Encoding.UTF8, "application/json");
                var task = client.PostAsync("API/auth/v1/apps/", content);
                var response = task.Result;
                response.EnsureSuccessStatusCode();
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(Appplication));
                using (var responseStream = response.Content.ReadAsStreamAsync().Result)
                {
                    application = (Appplication)serializer.ReadObject(responseStream);
                }
            }
            catch (Exception ex)
            {
                logger.error($"Failed to create application. Reason: {ex.Message}");
            }
            return application;
        }

        /// <summary>
        /// Posts an empty body to the token path of the given app and returns the parsed AuthInfo.
        /// Unlike getValviraCredentials, the result is not saved to Config, so saving it is left to
        /// the caller.
        /// </summary>
        public AuthInfo CreateToken(string app_id)
        {
            logger.info("Creating new token");
            var client = getStandardHTTPClient();
            AuthInfo authInfo = new AuthInfo();
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            string location = string.Format("API/auth/v1/apps/{0}/token/", app_id);
            try
            {
                var content = new StringContent("", Encoding.UTF8, "application/json");
                var task = client.PostAsync(location, content);
                var response = task.Result;
                response.EnsureSuccessStatusCode();
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(AuthInfo));
                using (var responseStream = response.Content.ReadAsStreamAsync().Result)
                {
                    authInfo = (AuthInfo)serializer.ReadObject(responseStream);
                }
            }
            catch (Exception ex)
            {
                logger.error($"Failed to create application. Reason: {ex.Message}");
            }
            return authInfo;
        }

        /// <summary>
        /// Fetches one application by id with the current credentials; on any failure the empty
        /// Appplication created below is returned.
        /// </summary>
        public Appplication GetAppplication(string app_id)
        {
            logger.info("Getting application");
            var client = getStandardHTTPClient();
            Appplication application = new Appplication();
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            string location = string.Format("API/auth/v1/apps/{0}/", app_id);
            try
            {                
                var task = client.GetAsync(location);
                var response = task.Result;
                response.EnsureSuccessStatusCode();
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(Appplication));
                using (var responseStream = response.Content.ReadAsStreamAsync().Result)
                {
                    application = (Appplication)serializer.ReadObject(responseStream);
                }
            }
            catch (Exception ex)
            {
                logger.error($"Failed to get application. Reason: {ex.Message}");
            }
            return application;
        }
    }
}
