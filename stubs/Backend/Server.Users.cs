// Stand-in for the app's own server (RalrezoAPI backend), which can't be had here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Backend
{
	/// <summary>Accounts, sessions and children: the endpoints RalrezoAPI uses to sign up, log in and refresh the user.</summary>
	public partial class Server
	{
		private static readonly Regex EmailShape = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

		/// <summary>GET {domain}/whoami: the app only looks at success.</summary>
		private void WhoAmI(Call c) {
			JsonObject body = new JsonObject();
			body["user_id"] = c.Session != null ? c.Session.Id : null;
			c.Json(200, body);
		}

		/// <summary>
		/// POST /v1/users: email sign-up (optionally with children_attributes, educator_attributes,
		/// password). A request carrying only fb_auth_token is refused: no Facebook here to check it.
		/// </summary>
		private void SignUp(Call c) {
			JsonObject u = Obj(c.Body == null ? null : c.Body["user"]) ?? new JsonObject();
			string email = Str(u["email"]).Trim();
			string fbToken = c.Body == null ? string.Empty : Str(c.Body["fb_auth_token"]);

			if (email.Length == 0 && fbToken.Length > 0) { Fail(c, 401, FacebookUnavailable); return; }
			if (email.Length == 0) { Fail(c, 422, EmptyEmail); return; }
			if (!EmailShape.IsMatch(email)) { Fail(c, 422, EmailNotValid); return; }
			if (accountsByEmail.ContainsKey(email)) { Fail(c, 422, EmailTaken); return; }

			List<ChildProfile> children = new List<ChildProfile>();
			JsonArray childrenJs = u["children_attributes"] as JsonArray;
			if (childrenJs != null) {
				foreach (JsonNode node in childrenJs) {
					ChildProfile child = ReadChild(Obj(node));
					if (child == null) { Fail(c, 422, GenderNotValid); return; }
					children.Add(child);
				}
			}

			Account a = new Account();
			a.Id = (nextUserId++).ToString(System.Globalization.CultureInfo.InvariantCulture);
			a.Email = email;
			a.FullName = Str(u["fullname"]);
			a.Password = Str(u["password"]);
			a.AnonymousId = Str(u["anonymous_id"]);
			a.CreatedAt = DateTime.UtcNow;
			a.Educator = Obj(u["educator_attributes"]) == null ? null : (JsonObject)u["educator_attributes"].DeepClone();
			ApplyUserInfo(a, u);
			foreach (ChildProfile child in children) {
				child.Id = nextChildId++;
				a.Children.Add(child);
			}
			a.SignInCount = 1;
			accountsByEmail[a.Email] = a;
			accountsById[a.Id] = a;

			StartSession(c, a);
			c.Json(201, new JsonObject { ["info"] = UserJson(a) });
		}

		/// <summary>
		/// POST /v1/users/login. With a password it must match the account's. With an empty password
		/// (the app's "idfa" login after "does this email exist") the device's idfa or idfv must be one
		/// that signed up or logged in before. Otherwise 401 {201}, which sends the app to the password screen.
		/// </summary>
		private void Login(Call c) {
			JsonObject u = Obj(c.Body == null ? null : c.Body["user"]) ?? new JsonObject();
			string email = Str(u["email"]).Trim();
			string password = Str(u["password"]);
			string idfa = Str(u["idfa"]);
			string idfv = Str(u["idfv"]);

			Account a;
			if (!accountsByEmail.TryGetValue(email, out a)) { Fail(c, 401, InvalidUser); return; }

			bool ok;
			if (password.Length > 0) {
				ok = a.Password.Length > 0 && a.Password == password;
			} else {
				ok = (idfa.Length > 0 && a.DeviceIds.Contains(idfa)) || (idfv.Length > 0 && a.DeviceIds.Contains(idfv));
			}
			if (!ok) { Fail(c, 401, InvalidUser); return; }

			AddDevice(a, idfa, idfv);
			if (u.ContainsKey("last_app_version")) a.LastAppVersion = Str(u["last_app_version"]);
			if (u.ContainsKey("game")) a.Game = Str(u["game"]);
			if (u.ContainsKey("onesignal_id")) a.OneSignalId = Str(u["onesignal_id"]);
			a.SignInCount++;

			StartSession(c, a);
			c.Json(200, new JsonObject { ["info"] = UserJson(a) });
		}

		/// <summary>DELETE /v1/users/logout: ends the session and expires its cookie.</summary>
		private void Logout(Call c) {
			if (RequireSession(c) == null) return;
			sessions.Remove(c.SessionToken);
			c.EndSessionCookie();
			c.Json(200, new JsonObject());
		}

		/// <summary>GET /v1/users?email=: 2xx only when the email has an account.</summary>
		private void EmailExists(Call c) {
			string email = c.Query("email").Trim();
			if (email.Length == 0) { Fail(c, 422, EmptyEmail); return; }
			if (!accountsByEmail.ContainsKey(email)) { Fail(c, 404, InvalidUser); return; }
			c.Json(200, new JsonObject { ["email"] = email });
		}

		/// <summary>POST /v1/users/password: 2xx when the email has an account (the reset mail "is sent").</summary>
		private void ResetPassword(Call c) {
			JsonObject u = Obj(c.Body == null ? null : c.Body["user"]) ?? new JsonObject();
			string email = Str(u["email"]).Trim();
			if (email.Length == 0) { Fail(c, 422, EmptyEmail); return; }
			if (!accountsByEmail.ContainsKey(email)) { Fail(c, 404, InvalidUser); return; }
			c.Json(200, new JsonObject { ["email"] = email });
		}

		/// <summary>POST /v1/users/{id}/children with {child:{name,age,gender,level}} → {child:{…}}.</summary>
		private void CreateChild(Call c, string id) {
			Account a = RequireSession(c);
			if (a == null) return;
			if (a.Id != id) { Fail(c, 403, WrongUser); return; }
			ChildProfile child = ReadChild(Obj(c.Body == null ? null : c.Body["child"]));
			if (child == null) { Fail(c, 422, GenderNotValid); return; }
			child.Id = nextChildId++;
			a.Children.Add(child);
			c.Json(201, new JsonObject { ["child"] = ChildJson(child, LoadConfig()) });
		}

		/// <summary>PUT /v1/users/{id} (UpdateTutorialPassed, ChangeAppState) → {user:{…}}.</summary>
		private void UpdateUser(Call c, string id) {
			Account a = RequireSession(c);
			if (a == null) return;
			if (a.Id != id) { Fail(c, 403, WrongUser); return; }
			JsonObject u = Obj(c.Body == null ? null : c.Body["user"]) ?? new JsonObject();
			ApplyUserInfo(a, u);
			if (u.ContainsKey("tutorial_passed")) a.TutorialPassed = Bool(u["tutorial_passed"]);
			if (u.ContainsKey("app_state")) a.AppState = Int(u["app_state"], a.AppState);
			if (u.ContainsKey("change_app_state_date")) {
				long ts;
				if (long.TryParse(Str(u["change_app_state_date"]), out ts)) a.ChangeAppStateDate = ts;
			}
			c.Json(200, new JsonObject { ["user"] = UserJson(a) });
		}

		/// <summary>POST /v1/renovate_session: the session cookie names the user → {info:{…}}.</summary>
		private void RenovateSession(Call c) {
			Account a = RequireSession(c);
			if (a == null) return;
			JsonObject u = Obj(c.Body == null ? null : c.Body["user"]) ?? new JsonObject();
			if (u.ContainsKey("last_app_version")) a.LastAppVersion = Str(u["last_app_version"]);
			if (u.ContainsKey("game")) a.Game = Str(u["game"]);
			if (u.ContainsKey("onesignal_id")) a.OneSignalId = Str(u["onesignal_id"]);
			if (u.ContainsKey("anonymous_id")) a.AnonymousId = Str(u["anonymous_id"]);
			AddDevice(a, Str(u["idfa"]), Str(u["idfv"]));
			a.SignInCount++;
			c.Json(200, new JsonObject { ["info"] = UserJson(a) });
		}

		/// <summary>GET {domain}/users/{id}?user[game]= → {user:{…}}.</summary>
		private void GetUser(Call c, string id) {
			Account a = RequireSession(c);
			if (a == null) return;
			if (a.Id != id) { Fail(c, 403, WrongUser); return; }
			string game = c.Query("user[game]");
			if (game.Length > 0) a.Game = game;
			c.Json(200, new JsonObject { ["user"] = UserJson(a) });
		}

		#region Building and reading

		private void StartSession(Call c, Account a) {
			string token = Guid.NewGuid().ToString("N");
			sessions[token] = a;
			c.SessionToken = token;
			c.Session = a;
		}

		private static void AddDevice(Account a, string idfa, string idfv) {
			if (!string.IsNullOrEmpty(idfa)) a.DeviceIds.Add(idfa);
			if (!string.IsNullOrEmpty(idfv)) a.DeviceIds.Add(idfv);
		}

		/// <summary>Keeps the fields of getUserInfoToSend that are present.</summary>
		private static void ApplyUserInfo(Account a, JsonObject u) {
			if (u.ContainsKey("os")) a.Os = Str(u["os"]);
			if (u.ContainsKey("device")) a.Device = Str(u["device"]);
			if (u.ContainsKey("game")) a.Game = Str(u["game"]);
			if (u.ContainsKey("last_app_version")) a.LastAppVersion = Str(u["last_app_version"]);
			if (u.ContainsKey("cohort")) a.Cohort = Str(u["cohort"]);
			if (u.ContainsKey("languageDevice")) a.Language = Str(u["languageDevice"]);
			if (u.ContainsKey("eid")) a.Eid = Str(u["eid"]);
			if (u.ContainsKey("appstore")) a.AppStore = Str(u["appstore"]);
			if (u.ContainsKey("tracker_token")) a.TrackerToken = Str(u["tracker_token"]);
			if (u.ContainsKey("tracker_name")) a.TrackerName = Str(u["tracker_name"]);
			if (u.ContainsKey("network")) a.Network = Str(u["network"]);
			if (u.ContainsKey("adgroup")) a.AdGroup = Str(u["adgroup"]);
			if (u.ContainsKey("creative")) a.Creative = Str(u["creative"]);
			if (u.ContainsKey("campaign")) a.Campaign = Str(u["campaign"]);
			if (u.ContainsKey("referral_user_id")) a.ReferralUserId = Str(u["referral_user_id"]);
			if (u.ContainsKey("onesignal_id")) a.OneSignalId = Str(u["onesignal_id"]);
			JsonArray ids = u["idfas_attributes"] as JsonArray;
			if (ids != null) {
				foreach (JsonNode node in ids) {
					JsonObject o = Obj(node);
					if (o != null) AddDevice(a, Str(o["idfa"]), Str(o["idfv"]));
				}
			}
		}

		/// <summary>A child from {name,age,gender,level}; null when gender is not one Child.GenderApi parses.</summary>
		private static ChildProfile ReadChild(JsonObject js) {
			if (js == null) js = new JsonObject();
			string gender = Str(js["gender"]).Trim();
			switch (gender) {
				case "0": gender = "unknown"; break;
				case "1": gender = "male"; break;
				case "2": gender = "female"; break;
			}
			if (gender != "unknown" && gender != "male" && gender != "female") return null;
			ChildProfile child = new ChildProfile();
			child.Name = Str(js["name"]);
			child.Age = Int(js["age"]);
			child.Gender = gender;
			child.Level = Int(js["level"], 1);
			return child;
		}

		/// <summary>
		/// The user as User.ParseUserJSON and RalrezoAPI.SetUser read it. "id" is a string (read with
		/// ToString); the *_ms dates, "timestamp" and "change_app_state_date" are Unix SECONDS, because
		/// the app reads them with ToInt and then TimeStampToDate(int), which takes seconds.
		/// </summary>
		private JsonObject UserJson(Account a) {
			JsonObject config = LoadConfig();
			JsonObject js = new JsonObject();
			js["id"] = a.Id;
			js["email"] = a.Email;
			js["fullname"] = a.FullName;
			js["anonymous_id"] = a.AnonymousId;
			js["customer"] = a.Customer;
			js["subscription_status"] = a.Customer ? "premium" : "basic";
			js["subscription_platform"] = a.SubscriptionPlatform;
			js["subscription_expiration_date_ms"] = UnixSeconds(a.SubscriptionExpiration);
			js["subscription_original_date_ms"] = UnixSeconds(a.SubscriptionDate);
			js["created_at"] = Iso(a.CreatedAt);
			js["created_at_ms"] = UnixSeconds(a.CreatedAt);
			js["timestamp"] = UnixSeconds(DateTime.UtcNow);
			js["signup_provider"] = a.SignupProvider;
			js["country"] = string.Empty;
			js["cohort"] = a.Cohort;
			js["eid"] = a.Eid;
			js["tutorial_passed"] = a.TutorialPassed;
			js["sign_in_count"] = a.SignInCount;
			js["app_state"] = a.AppState;
			js["change_app_state_date"] = a.ChangeAppStateDate;
			js["adgroup"] = a.AdGroup;
			js["trial_enjoyed"] = a.TrialEnjoyed;
			js["referral_user_id"] = a.ReferralUserId;
			js["promotion_campaign"] = a.PromotionCampaign;
			JsonArray rewards = new JsonArray();
			foreach (Reward r in a.Rewards) rewards.Add(RewardJson(r));
			js["rewards"] = rewards;
			js["tracker_token"] = a.TrackerToken;
			js["tracker_name"] = a.TrackerName;
			js["network"] = a.Network;
			js["creative"] = a.Creative;
			js["campaign"] = a.Campaign;
			JsonArray childs = new JsonArray();
			foreach (ChildProfile child in a.Children) childs.Add(ChildJson(child, config));
			js["childs"] = childs;
			return js;
		}

		private static JsonObject RewardJson(Reward r) {
			return new JsonObject {
				["id"] = r.Id,
				["promotion_id"] = r.PromotionId,
				["expiration_at"] = Iso(r.ExpirationAt)
			};
		}

		/// <summary>
		/// The child as Child.ParseJsonChild reads it. knowledge holds one {topic, level} per topic
		/// of the served config (topic = its "name", the key Child.GetLevelForTopic is asked with),
		/// at the level the child was created with; activity_recommendations lists the config's
		/// visible activities in topic, category and activity order.
		/// </summary>
		private static JsonObject ChildJson(ChildProfile child, JsonObject config) {
			JsonArray knowledge = new JsonArray();
			JsonArray recommendations = new JsonArray();
			foreach (JsonObject topic in Ordered(config == null ? null : config["topics"] as JsonArray)) {
				knowledge.Add(new JsonObject { ["topic"] = Str(topic["name"]), ["level"] = child.Level });
				foreach (JsonObject category in Ordered(topic["categories"] as JsonArray)) {
					foreach (JsonObject activity in Ordered(category["activities"] as JsonArray)) {
						if (!Bool(activity["hidden"])) recommendations.Add(Str(activity["id"]));
					}
				}
			}
			return new JsonObject {
				["id"] = child.Id,
				["name"] = child.Name,
				["age"] = child.Age,
				["gender"] = child.Gender,
				["level"] = child.Level,
				["knowledge"] = knowledge,
				["activity_recommendations"] = recommendations
			};
		}

		/// <summary>The objects of an array sorted by their "order" field (stable).</summary>
		private static IEnumerable<JsonObject> Ordered(JsonArray arr) {
			if (arr == null) return Enumerable.Empty<JsonObject>();
			return arr.OfType<JsonObject>().OrderBy(o => o.ContainsKey("order") ? Int(o["order"]) : int.MaxValue).ToList();
		}

		#endregion
	}
}
