using UnityEngine;

namespace net.zalritra.util
{
    public static class SystemUtils
    {
        /// <summary>
        /// The folder the app may write its own files under (log files go to zalritra/logs/ in
        /// it), ending with '/'.
        /// </summary>
        public static string getRootDir()
        {
            return Application.persistentDataPath + "/";
        }
    }
}
