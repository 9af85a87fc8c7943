using System;

namespace Lorronex.Vs.Php.Updater {
    /// <summary>
    /// Starts the update check: "/force" asks even when the schedule says no; any other argument is the serial.
    /// </summary>
    public class Updater {
        [STAThread]
        static void Main(string[] args) {
            bool forced = false;
            string serial = null;
            foreach (string arg in args) {
                if (string.Compare(arg, "/force", true) == 0 || string.Compare(arg, "-force", true) == 0) {
                    forced = true;
                } else {
                    serial = arg;
                }
            }
            new UpdateManager().CheckForUpdates(forced, serial);
        }

        public static string RegPath {
            get {
                return "Software\\Lorronex.Software\\VS.Php\\V2.4\\SE";
            }
        }
    }
}
