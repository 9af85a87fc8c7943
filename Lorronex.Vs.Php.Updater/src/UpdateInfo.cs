using System;

namespace Lorronex.Vs.Php.Updater {
    public class UpdateInfo {
        public string ProductName;
        public string Version;
        public DateTime Released;
        public string DownloadUrl;
        public string ChangeLog;
    }
}
