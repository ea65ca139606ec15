/*
 * Uploads every .xml file in a directory to a named collection as JSON metadata. Main reads and
 * checks six arguments: host, port, user, password, collection and directory. It then parses every
 * file before it connects, so one bad file ends the run before anything is uploaded. Each document
 * is converted with XMLToJSON and stored under its file name without the extension. An upload
 * happens only when no entry is stored yet or the stored JSON differs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using LibDictionaryClient;
using LibXMLToJSON;
using Newtonsoft.Json.Linq;

namespace UploadXMLCfgsAsJSON {
	public class Program {
		private static readonly String USAGE = "Usage: UploadXMLCfgsAsJSON <hostname> <port> <userName> <password> <colectionname> <cfgdirpath>";

		private static void PrintUsage() {
			Console.Out.WriteLine(USAGE);
			Console.Out.WriteLine();
		}

		public static void Main(String[] args) {
			// With fewer than six arguments only the usage is printed; any arguments after the
			// sixth are ignored.
			if (args.Length < 6) {
				// Print the usage and return.
				PrintUsage();
			} else {
				String hostname = args[0];
				int port = __ToPort(args[1]);
				if (port < 0) {
					Console.Out.WriteLine("ERROR: Invalid port number specified!");
					return;
				}
				String username = args[2];
				String password = args[3];
				String collectionName = args[4];
				DirectoryInfo cfgDir = __ToDir(args[5]);
				if (cfgDir == null) {
					Console.Out.WriteLine("ERROR: Invalid directory path specified!");
					return;
				}
				List<FileInfo> xmlFileList = new List<FileInfo>();
				List<XmlDocument> xmlDocList = new List<XmlDocument>();
				// Both lists get their entries only after Load succeeds, so they stay
				// index-aligned for the upload loop below.
				foreach (FileInfo f in cfgDir.GetFiles("*.xml")) {
					XmlDocument xmlDoc;
					try {
						xmlDoc = new XmlDocument();
						xmlDoc.Load(f.FullName);
						xmlDocList.Add(xmlDoc);
						xmlFileList.Add(f);
					} catch (Exception e) {
						Console.Out.WriteLine("ERROR: XML parse error in file " + f.Name + ": " + e.Message);
						return;
					}
				}
				DictionaryClient dc;
				DictionaryCollection dcollection;
				try {
					dc = new DictionaryClient(hostname, port, username, password, false);
					dcollection = dc.GetCollection(collectionName);
				} catch (Exception e) {
					Console.Out.WriteLine("ERROR: " + e.ToString());
					return;
				}
				for (int i=0; i<xmlDocList.Count; i++) {
					// For example, "app.xml" gives the identifier "app".
					String identifier = Path.GetFileNameWithoutExtension(xmlFileList[i].Name);
					JObject json = XMLToJSON.ToJSON(xmlDocList[i]);
					JObject json_old = dcollection.GetMetaData(identifier);
					// A null result is handled as a new entry.
					if (json_old == null) {
						Console.Out.WriteLine("New. Uploading " + identifier + " ...");
						dcollection.PutMetaData(identifier, json);
					} else {
						// DeepEquals compares the whole JSON tree by structure and values, so an
						// unchanged config is not uploaded again.
						if (JToken.DeepEquals(json_old, json)) {
							Console.Out.WriteLine("Unchanged. Nothing to do for " + identifier + ".");
						} else {
							Console.Out.WriteLine("Changed. Uploading " + identifier + " ...");
							dcollection.PutMetaData(identifier, json);
						}
					}
				}
				Console.Out.WriteLine("Completed.");
			}
		}

		/// <summary>
		/// Returns null when the path is invalid or the directory does not exist; Main reports both
		/// cases as an invalid path.
		/// </summary>
		private static DirectoryInfo __ToDir(String s) {
			try {
				DirectoryInfo d = new DirectoryInfo(s);
				d = new DirectoryInfo(d.FullName);
				return (d.Exists)?d:null;
			} catch (Exception) {
				return null;
			}
		}

		/// <summary>
		/// Accepts 1 to 65535 only; "0", "70000" and "abc" all return -1.
		/// </summary>
		private static int __ToPort(String s) {
			try {
				int n = int.Parse(s);
				if (n <= 0) return -1;
				if (n > UInt16.MaxValue) return -1;
				return n;
			} catch (Exception) {
				return -1;
			}
		}
	}
}
