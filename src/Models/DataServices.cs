/*
 * Plain property bags for records of the remote service, nested in DataServices so callers name
 * them as DataServices.AuthInfo, DataServices.Storage and so on. Config copies AuthInfo.app_id and
 * AuthInfo.token and Storage.id into its static fields and later writes them to config.ini as
 * app-id, auth-token and storage-id.
 */
using System.Runtime.Serialization;

namespace QuameRex.Models
{
    [DataContract]
    public class DataServices
    {
        public class AuthInfo
        {
            public string app_id { get; set; }
            public string date_created { get; set; }
            public string token { get; set; }
        }

        public class Storages
        {
            /// <summary>
            /// Holds a list of storages under the name objects; Transcoders has the same shape for
            /// transcoders.
            /// </summary>
            public Storage[] objects { get; set; }
        }

        public class Storage
        {
            public string id { get; set; }
            public string name { get; set; }
            public StorageSettings settings { get; set; }
        }

        public class StorageSettings
        {
            /// <summary>
            /// mount_point is the same key that CreateStorageJson and UpdateStorageJson send inside
            /// settings.
            /// </summary>
            public string mount_point { get; set; }
        }

        public class Transcoders
        {
            public Transcoder[] objects { get; set; }
        }

        public class Transcoder
        {
            public string id { get; set; }
            public string name { get; set; }
            public TranscoderSettings settings { get; set; }
            public string storage_id { get; set; }
            public string type { get; set; }
        }

        public class TranscoderSettings
        {
            public bool local { get; set; }
        }

        public class User
        {
            public string type { get; set; }
            public string id { get; set; }
        }

        public class Appplication
        {
            public string default_user_id { get; set; }
            public string id { get; set; }
        }
    }
}
