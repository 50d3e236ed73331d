/*
 * Stores objects as JSON files under Application.persistentDataPath using JsonFx. Loading returns
 * default(T), which is null for classes, when the file is missing, an IOException occurs or the
 * JSON fails to parse; the last two are logged. Saving replaces the whole file and logs an
 * IOException instead of throwing it.
 */
using System;
using System.IO;
using UnityEngine;

namespace MeldeFen.Matches.Utils {
    public class FileUtils {
        private static string PersistentDataPath {
            get { return Application.persistentDataPath; }
        }

        public static T LoadPersistentObject<T>(string path) {
            T t = default(T);
            try {
                // The given path is relative and is joined with a slash, so save.json lands
                // directly inside the persistent data folder.
                var pathToLoad = PersistentDataPath + "/" + path;
                if (File.Exists(pathToLoad)) {
                    using (var reader = new StreamReader(pathToLoad)) {
                        t = Deserialize<T>(reader.ReadToEnd());
                    }
                }

                return t;
            }
            catch (IOException ex) {
                Debug.LogError(ex.StackTrace);
            }
            return default(T);
        }

        public static void SavePersistentObject<T>(T obj, string path) {
            SavePersistent(PersistentDataPath + "/" + path, Serialize(obj));
        }

        private static void SavePersistent(string path, string content) {
            try {
                // Passing false for append replaces any previous content instead of adding to it.
                using (var sw = new StreamWriter(path, false)) {
                    sw.Write(content);
                }
            }
            catch (IOException ex) {
                Debug.LogError(ex.StackTrace);
            }
        }

        #region Serialization

        static string Serialize<T>(T obj) {
            return JsonFx.Json.JsonWriter.Serialize(obj);
        }

        static T Deserialize<T>(string jsonString) {
            try {
                return JsonFx.Json.JsonReader.Deserialize<T>(jsonString);
            }
            catch (Exception e) {
                Debug.LogException(e);
                return default(T);
            }
        }

        #endregion
    }
}
