/*
 * Checks for a newer release and offers to install it. CheckForUpdates reads settings from the app
 * config and the registry. Unless forced, it stops when checking is switched off or the check
 * interval has not passed. It then fetches an XML description of the release and compares its
 * version with the installed one. If the user agrees, a HEAD request picks the action from the
 * download's content type. An HTML page opens in the shell, an MSI package is downloaded through
 * DownloadDialog and run, and any other type opens through the shell. Errors are shown only when
 * the check was forced.
 */
using System;
using System.Configuration;
using System.Net;
using System.Xml;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.Win32;
using System.IO;
using Lorronex.Vs.Php.Updater.Properties;

namespace Lorronex.Vs.Php.Updater {
    public class UpdateManager {
        public UpdateManager() {
        }

        /// <summary>
        /// Title for every dialog and message box, set on each call to CheckForUpdates.
        /// </summary>
        string productName;

        /// <summary>
        /// forced is set for a user-started check: it skips the preference and interval tests, and
        /// it reports up-to-date and error results that an automatic check keeps silent.
        /// </summary>
        public void CheckForUpdates(bool forced, string serial) {
            productName = "Product Updater";
            try {
                // Replaces the fallback title; a missing setting leaves it null.
                productName = ConfigurationSettings.AppSettings["ProductVS90"];

                if (!forced) {
                    if (!GetCheckUpdatePreference() || HasCheckLast24Hrs()) {
                        return;
                    }
                }

                // Throws rather than returning null on failure, so in practice the null test below
                // is always passed.
                UpdateInfo info = DownloadProductInfo(serial);
                if (info != null) {
                    bool newVersion = CheckIfVersionNew(info);

                    if (newVersion) {
                        UpdateQuestion uq = new UpdateQuestion(info.ChangeLog);

                        uq.Text = productName;
                        uq.MessageText = uq.MessageText.Replace("[PRODUCTNAME]", productName);

                        if (uq.ShowDialog() == DialogResult.Yes) {
                            string contentType = CheckDownloadContentType(info.DownloadUrl);
                            // Also matches types that carry parameters, such as a charset suffix.
                            if (contentType == "text/html" || contentType.StartsWith("text/html;")) {
                                //go to the site
                                Process.Start(info.DownloadUrl);

                            } else {
                                if (contentType == "application/x-msi") {
                                    // GetTempFileName creates an empty file. It is deleted and
                                    // ".msi" is added so the shell starts the download as an
                                    // installer. DownloadDialog then creates the new name.
                                    string tmp = Path.GetTempFileName();
                                    File.Delete(tmp);
                                    tmp += ".msi";
                                    try {
                                        //downloadProduct
                                        DownloadDialog dd = new DownloadDialog(info.DownloadUrl, tmp);
                                        dd.Text = "Downloading " + productName;
                                        DialogResult dr = dd.ShowDialog();

                                        // Waits for the installer to exit before the finally block
                                        // deletes the file. Abort already showed its own error, so
                                        // only Cancel gets a message here.
                                        if (dr == DialogResult.OK) {
                                            Process p = new Process();
                                            p.StartInfo.FileName = tmp;
                                            p.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                                            p.Start();
                                            p.WaitForExit();
                                        } else if (dr == DialogResult.Cancel) {
                                            MessageBox.Show("File download canceled", productName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }
                                    } catch (Exception x) {
                                        MessageBox.Show(x.Message, productName);
                                    } finally {
                                        // Deletes the temp package whatever the result, including
                                        // after a failed or cancelled download.
                                        FileInfo fi = new FileInfo(tmp);
                                        if (fi.Exists) {
                                            fi.Delete();
                                        }
                                    }
                                } else {
                                    Process.Start(info.DownloadUrl);
                                }
                            }
                        }
                    } else {
                        // An automatic check that finds no newer version says nothing.
                        if (forced) {
                            MessageBox.Show(string.Format(Resources.UP_TO_DATE, productName), productName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }

            } catch (Exception e) {
                // Prefers the inner exception message when there is one. Errors from
                // DownloadProductInfo carry only a resource message and have no inner exception.
                if (forced) {
                    if (e.InnerException != null) {
                        MessageBox.Show(e.InnerException.Message, productName);
                    } else {
                        MessageBox.Show(e.Message, productName);
                    }
                }
            }
        }

        #region Private methods
        /// <summary>
        /// Returns true while the next check is not yet due. The registry holds the last check
        /// time, and CheckFrequency adds a number of days. Example: frequency 7 and a last check 3
        /// days ago make the check due in 4 days, so this returns true and CheckForUpdates returns
        /// early.
        /// </summary>
        public bool HasCheckLast24Hrs() {
            string lastTimeKey = ConfigurationSettings.AppSettings["LastTimeCheck"];
            string checkFrequency = ConfigurationSettings.AppSettings["CheckFrequency"];
            //read from preferences

            //open Lorronex registry key
            RegistryKey lorronex = Registry.LocalMachine.OpenSubKey(Updater.RegPath);
            // The literal is used when the value is absent, so the check counts as due.
            DateTime lastK = DateTime.Parse((string)lorronex.GetValue(lastTimeKey, "2000-01-01"));

            lastK = lastK.AddDays(int.Parse(checkFrequency));

            if (DateTime.Now.CompareTo(lastK) < 0) {
                return true;
            } else {
                return false;//time elapsed
            }
        }

        /// <summary>
        /// Reads the feed URL from the registry value named in config. It then loads the XML and
        /// maps fixed element paths onto UpdateInfo. Any missing node or parse error is turned into
        /// a single FAIL_TO_CHECK_FOR_UPDATE exception.
        /// </summary>
        public UpdateInfo DownloadProductInfo(string serial) {
            string checkUrlPref = ConfigurationSettings.AppSettings["CheckUrl"];
            RegistryKey lorronex = Registry.LocalMachine.OpenSubKey(Updater.RegPath);
            if (lorronex == null)
                throw new Exception(Resources.URL_NOT_IN_CONFIG);
            string url = (string)lorronex.GetValue(checkUrlPref);

            if (url == null)
                throw new Exception(Resources.URL_NOT_IN_CONFIG);

            try {
                XmlDocument doc = new XmlDocument();
                XmlReaderSettings settings = new XmlReaderSettings();
                // DTDs are ignored and no resolver is set, so the feed's external references are
                // not fetched.
                settings.DtdProcessing = DtdProcessing.Ignore;
                settings.XmlResolver = null;
                using (XmlReader reader = XmlReader.Create(url, settings)) {
                    doc.Load(reader);
                }
                UpdateInfo info = new UpdateInfo();
                XmlNode node = doc.SelectSingleNode("XML_DIZ_INFO/Program_Info/Program_Name");
                info.ProductName = node.InnerText;

                node = doc.SelectSingleNode("XML_DIZ_INFO/Program_Info/Program_Version");
                info.Version = node.InnerText;

                node = doc.SelectSingleNode("XML_DIZ_INFO/Program_Info/Program_Release_Month");
                int month = int.Parse(node.InnerText);

                node = doc.SelectSingleNode("XML_DIZ_INFO/Program_Info/Program_Release_Day");
                int day = int.Parse(node.InnerText);

                node = doc.SelectSingleNode("XML_DIZ_INFO/Program_Info/Program_Release_Year");
                int year = int.Parse(node.InnerText);

                // The release date is built from separate month, day and year elements. An
                // out-of-range value throws here and becomes the generic failure.
                info.Released = new DateTime(year, month, day);

                node = doc.SelectSingleNode("XML_DIZ_INFO/Web_Info/Download_URLs/Secondary_Download_URL");
                info.DownloadUrl = node.InnerText;

                info.ChangeLog = "http://www.lorronex.example/vsphp/changelog";
                
                return info;

            } catch (Exception) {
                throw new Exception(Resources.FAIL_TO_CHECK_FOR_UPDATE);
            }
        }

        /// <summary>
        /// Compares parts numerically with System.Version, so an installed 1.2.9 is older than
        /// 1.2.10. An equal or lower feed version returns false.
        /// </summary>
        public bool CheckIfVersionNew(UpdateInfo info) {
            string versionKeyPref = ConfigurationSettings.AppSettings["VersionKey"];

            RegistryKey lorronex = Registry.LocalMachine.OpenSubKey(Updater.RegPath);
            string versionStr = (string)lorronex.GetValue(versionKeyPref);

            if (new Version(versionStr).CompareTo(new Version(info.Version)) < 0) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Updates are on by default. The value "1" or no value enables checking; any other string
        /// disables it.
        /// </summary>
        private bool GetCheckUpdatePreference() {
            string checkKeyPref = ConfigurationSettings.AppSettings["CheckNewVersion"];
            RegistryKey lorronex = Registry.LocalMachine.OpenSubKey(Updater.RegPath);
            string check = (string)lorronex.GetValue(checkKeyPref, "1");

            if (check == "1") {
                return true;
            }

            return false;
        }
      
        /// <summary>
        /// Sends a blocking HEAD request to learn the Content-Type without downloading the body,
        /// showing the wait cursor meanwhile. The finally block restores the cursor on both success
        /// and failure.
        /// </summary>
        private string CheckDownloadContentType(string url) {
            Cursor.Current = Cursors.WaitCursor;
            try {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                req.Method = "HEAD";
                req.UserAgent = "Lorronex.Software Updater Component"; 
           
                using (WebResponse response = req.GetResponse()) {
                    return response.ContentType;
                }
            } catch (Exception exc) {
                // Errors pass up to the handler in CheckForUpdates.
                throw exc;
            } finally {
                Cursor.Current = Cursors.Default;
            }
        }

        #endregion
    }
}
