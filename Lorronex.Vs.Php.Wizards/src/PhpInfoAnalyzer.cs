/*
 * Pulls facts out of the HTML produced by phpinfo(): the major.minor PHP version, the module names
 * and the include_path folders, all found with regular expressions. Analyze runs the three parsers
 * in turn and keeps their results. Until it is called, the analyzer reports version 5.2 and empty
 * lists. GetOutput and the properties then read the stored results, and the list properties hand
 * out copies.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Collections;
using System.Text.RegularExpressions;

namespace Lorronex.Vs.Php.Wizards {
	public class PhpInfoAnalyzer {
		private string phpInfo;
		private ArrayList modulesList;
		private ArrayList includeList;
		private Version version;

		public PhpInfoAnalyzer() {
			modulesList = new ArrayList();
			includeList = new ArrayList();
            version = new Version(5, 2);
		}

		public bool Analyze(string content) {
            Trace.WriteLine("PhpInfoAnalyzer::Analyze");

			// Parsing the version comes first; if GetVersion throws, the earlier module and
			// include lists are left as they were.
			phpInfo = content;

			// get the php version
			version = GetVersion(content);

			// get extensions
			modulesList = GetModuleList(content);
			
			// get include path directories
			includeList = GetIncludeList(content);

			// Returns true whenever it finishes; failure shows up only as an exception from
			// GetVersion.
			return true;
		}

		public string GetOutput() {
            Trace.WriteLine("PhpInfoAnalyzer::GetOutput");

			StringBuilder output = new StringBuilder();
			output.AppendFormat("Php version {0}\r\n", version);
			// The include folders are gathered but not written into this text.
			output.AppendFormat("\r\n*** Module List ***\r\n\r\n", version);
			foreach (string module in modulesList) {
				output.AppendFormat("Module: {0}\r\n", module.ToString());
			}

			return output.ToString();
		}

		private Version GetVersion(string content) {
            Trace.WriteLine("PhpInfoAnalyzer::GetVersion");

			// Captures "PHP Version " and everything up to the next '<', such as "PHP Version
			// 5.2.17".
			Regex expr = new Regex("PHP Version [^\\<]+");

			Match match = expr.Match(content);
			if (match != null && match.Success) {

                try
                {
                    // cut off beginning
                    int idx = match.Value.IndexOf("PHP Version ");
                    // 12 is the length of "PHP Version ", so this leaves just the number, for
                    // example "5.2.17".
                    string versionString = match.Value.Substring(idx + 12);

                    // keep only major and minor version
                    idx = versionString.IndexOf('.', 2);
                    if (idx == -1)
                    {
                        throw new Exception("Invalid PHP version");
                    }
                    versionString = versionString.Substring(0, idx);
                    return new Version(versionString);
                }
                catch (Exception e)
                {
                    Trace.WriteLine("PhpInfoAnalyzer::GetVersion error: " + e.Message);
                    // Any parse failure after the match gives 5.3; only a missing "PHP Version"
                    // text makes the method throw.
                    return new Version(5, 3);
                }
			}

			throw new Exception(Properties.Resources.FAIL_TO_DETERMINE_PHP_VERSION);
		}

		private ArrayList GetModuleList(string content) {
            Trace.WriteLine("PhpInfoAnalyzer::GetModuleList");

			ArrayList list = new ArrayList();

            // Picks up names such as "module_curl" from the page's module anchors, stopping at a
            // quote or '>'.
            Regex expr = new Regex("module_[^\"\\>]+", RegexOptions.Singleline);
			MatchCollection matches = expr.Matches(content);

			foreach (Match match in matches) {
				// Removes the 7-character "module_" prefix, so "module_curl" becomes "curl";
				// repeated names are kept.
				string module = match.Value.Substring(7);
				list.Add(module);
			}

			return list;
		}

		private ArrayList GetIncludeList(string content) {
            Trace.WriteLine("PhpInfoAnalyzer::GetIncludeList");

			Hashtable uniqueIncludes = new Hashtable(); 

			// Finds the include_path table row up to the end of its line; if none is found,
			// match1.Value is empty and the list comes back empty.
			Regex expr1 = new Regex("\\<tr\\>\\<td class=\"e\"\\>include_path\\<\\/td\\>\\<td class=\"v\"\\>.+");
			Match match1 = expr1.Match(content);

			// Takes the text inside each value cell of that row, which holds the local value and
			// then the master value.
			Regex expr = new Regex("(?<=\\<td class=\"v\"\\>)[^\\<]+(?=\\<\\/td\\>)");
			MatchCollection matches = expr.Matches(match1.Value);

			foreach (Match match in matches) {
				// Entries are split on ':', or on ';' for a Windows server (".;C:\php\pear"), and "."
				// is dropped. The Hashtable removes duplicates across both value cells but does not
				// keep their order.
				char separator = match.Value.IndexOf(';') >= 0 || Regex.IsMatch(match.Value, "^[A-Za-z]:[\\\\/]") ? ';' : ':';
				string[] includes = match.Value.Split(separator);
				foreach (string include in includes) {
					if (include != ".") {
						uniqueIncludes[include] = true;
					}
				}
			}

			ArrayList list = new ArrayList();
			foreach (string include in uniqueIncludes.Keys) {
				list.Add(include);
			}

			return list;
		}

        public Version Platform
        {
			get {
                if (version == null)
                {
                    // Falls back to 5.3 when no version is stored, while Version returns the
                    // stored value as it is.
                    return new Version(5, 3);
                }
				return version;
			}
		}

		public Version Version {
			get {
				return version;
			}
		}
		
		public ArrayList Modules  {
			get {
				// Returns a shallow copy, so callers can change their list without touching the
				// analyzer's own list.
				return (ArrayList) modulesList.Clone();
			}
		}

		public ArrayList IncludeDirs {
			get {
				return (ArrayList) includeList.Clone();
			}
		}
		
	}
}
