// Stand-in for the dictionary server's client library: plain HTTP with basic authentication,
// spoken to the server stand-in in stubs/DictionaryServer.
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json.Linq;

namespace LibDictionaryClient {
	public class DictionaryClient {
		private readonly HttpClient http = new HttpClient();

		public DictionaryClient(String hostname, int port, String userName, String password, bool flag) {
			http.BaseAddress = new Uri("http://" + hostname + ":" + port + "/");
			String credentials = Convert.ToBase64String(Encoding.UTF8.GetBytes(userName + ":" + password));
			http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", credentials);
		}

		public DictionaryCollection GetCollection(String name) {
			String path = Uri.EscapeDataString(name);
			http.GetAsync(path).Result.EnsureSuccessStatusCode();
			return new DictionaryCollection(http, path + "/");
		}
	}

	public class DictionaryCollection {
		private readonly HttpClient http;
		private readonly String path;

		internal DictionaryCollection(HttpClient http, String path) {
			this.http = http;
			this.path = path;
		}

		public JObject GetMetaData(String identifier) {
			HttpResponseMessage r = http.GetAsync(path + Uri.EscapeDataString(identifier)).Result;
			if (r.StatusCode == HttpStatusCode.NotFound) return null;
			return JObject.Parse(r.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
		}

		public void PutMetaData(String identifier, JObject json) {
			StringContent body = new StringContent(json.ToString());
			http.PutAsync(path + Uri.EscapeDataString(identifier), body).Result.EnsureSuccessStatusCode();
		}
	}
}
