// Stand-in for the Facebook SDK: sign-in and app scores served from one file, facebook.json in
// the data folder (Application.persistentDataPath). A tester writes himself and his friends into it:
//
//   {
//     "user": {"id": "1", "name": "Ann"},
//     "users": [
//       {"id": "2", "name": "Bob", "score": 7},
//       {"id": "3", "name": "Cid", "score": 3}
//     ]
//   }
//
// "user" is the person Login signs in (no "user" with an "id": the login fails). "users" holds each
// user's score; a me/scores POST sets the signed-in user's score there (adding him if absent). Login
// writes "session": "<user id>" into the file, as the SDK keeps its token, and Init restores that
// session on the next launch while "user" still has that id.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public class FBResult {
	public string Text { get; private set; }
	public string Error { get; private set; }

	internal FBResult(string text, string error) {
		Text = text;
		Error = error;
	}
}

public static class FB {
	static string userId;	// null while signed out
	static string userName;

	public static bool IsLoggedIn { get { return userId != null; } }
	public static string UserId { get { return userId ?? ""; } }

	public static void Init(Action onInit, Action<bool> onHide) {
		userId = null;
		userName = null;
		JsonObject file = Load();
		JsonNode user = file["user"];
		string session = Str(file["session"]);
		if (session != null && user != null && Str(user["id"]) == session) {
			userId = session;
			userName = Str(user["name"]) ?? "";
			Print("init, session kept for " + userName);
		} else {
			Print("init");
		}
		if (onInit != null)
			onInit();
	}

	public static void Login(string scope, Action<FBResult> callback) {
		JsonObject file = Load();
		JsonNode user = file["user"];
		string id = user == null ? null : Str(user["id"]);
		FBResult result;
		if (id == null) {
			Print("login failed: no user");
			result = new FBResult(null, "no user");
		} else {
			userId = id;
			userName = Str(user["name"]) ?? "";
			file["session"] = id;
			Save(file);
			Print("login " + userName);
			result = new FBResult(Me().ToJsonString(), null);
		}
		if (callback != null)
			callback(result);
	}

	public static void API(string query, Facebook.HttpMethod method, Action<FBResult> callback, WWWForm formData = null) {
		Print(method + " " + query);
		FBResult result = Answer(query, method, formData);
		if (result.Error != null)
			Print("error: " + result.Error);
		if (callback != null)
			callback(result);
	}

	static FBResult Answer(string query, Facebook.HttpMethod method, WWWForm formData) {
		if (!IsLoggedIn)
			return new FBResult(null, "not logged in");
		string path = query.Split('?')[0].Trim('/');
		if (method == Facebook.HttpMethod.GET && path == "me")
			return new FBResult(Me().ToJsonString(), null);
		if (method == Facebook.HttpMethod.POST && path == "me/scores")
			return StoreScore(formData);
		if (method == Facebook.HttpMethod.GET && path == "app/scores")
			return Scores();
		return new FBResult(null, "unsupported request");
	}

	static JsonObject Me() {
		return new JsonObject { ["id"] = userId, ["name"] = userName };
	}

	static FBResult StoreScore(WWWForm formData) {
		string text;
		long score;
		if (formData == null || !formData.fields.TryGetValue("score", out text) || !long.TryParse(text, out score))
			return new FBResult(null, "no score");
		JsonObject file = Load();
		JsonArray users = file["users"] as JsonArray;
		if (users == null) {
			users = new JsonArray();
			file["users"] = users;
		}
		JsonNode me = users.FirstOrDefault(u => u is JsonObject && Str(u["id"]) == userId);
		if (me == null) {
			me = Me();
			users.Add(me);
		}
		me["score"] = score;
		Save(file);
		Print("score " + score + " stored for " + userName);
		return new FBResult("true", null);
	}

	static FBResult Scores() {
		var entries = new List<KeyValuePair<long, JsonNode>>();
		JsonArray users = Load()["users"] as JsonArray;
		if (users != null) {
			foreach (JsonNode u in users) {
				long score;
				if (u is JsonObject && long.TryParse(Str(u["score"]), out score))
					entries.Add(new KeyValuePair<long, JsonNode>(score, u));
			}
		}
		var data = new JsonArray();
		foreach (var e in entries.OrderByDescending(e => e.Key)) {
			data.Add(new JsonObject {
				["score"] = e.Key,
				["user"] = new JsonObject { ["id"] = Str(e.Value["id"]), ["name"] = Str(e.Value["name"]) }
			});
		}
		return new FBResult(new JsonObject { ["data"] = data }.ToJsonString(), null);
	}

	static string FilePath { get { return Path.Combine(Application.persistentDataPath, "facebook.json"); } }

	static JsonObject Load() {
		if (!File.Exists(FilePath))
			return new JsonObject();
		var options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
		return JsonNode.Parse(File.ReadAllText(FilePath), null, options) as JsonObject ?? new JsonObject();
	}

	static void Save(JsonObject file) {
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
		File.WriteAllText(FilePath, file.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
	}

	// A JSON string or number as text; null for anything else.
	static string Str(JsonNode node) {
		return node is JsonValue ? node.ToString() : null;
	}

	static void Print(string line) {
		Console.WriteLine("[facebook] " + line);
	}
}

namespace Facebook {
	public enum HttpMethod { GET, POST, DELETE }
}

namespace Facebook.MiniJSON {
	public static class Json {
		// Dictionary<string,object>, List<object>, long (double for non-integers), string, bool or
		// null; null for text that is not JSON.
		public static object Deserialize(string json) {
			if (json == null)
				return null;
			try {
				using (JsonDocument doc = JsonDocument.Parse(json))
					return ToObject(doc.RootElement);
			} catch (JsonException) {
				return null;
			}
		}

		static object ToObject(JsonElement e) {
			switch (e.ValueKind) {
			case JsonValueKind.Object:
				var dict = new Dictionary<string, object>();
				foreach (JsonProperty p in e.EnumerateObject())
					dict[p.Name] = ToObject(p.Value);
				return dict;
			case JsonValueKind.Array:
				var list = new List<object>();
				foreach (JsonElement item in e.EnumerateArray())
					list.Add(ToObject(item));
				return list;
			case JsonValueKind.String:
				return e.GetString();
			case JsonValueKind.Number:
				long l;
				if (e.TryGetInt64(out l))
					return l;
				return e.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
			}
		}
	}
}
