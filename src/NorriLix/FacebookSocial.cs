/*
 * Chains three Facebook requests inside one another: login, then the player's own profile, then
 * the friends list, so each step starts only after the one before has answered. A failed login or
 * profile query stops the chain and answers false. A failed friends query still completes the
 * login, with an empty friends list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Facebook.Unity;

namespace NorriLix
{
	/// <summary>
	/// Bridges Social's login and logout to Facebook; a login fills the friends, seeds the top
	/// friends with them and signs in to the cloud through Social.SubmitUser.
	/// </summary>
	public class FacebookSocial : MonoBehaviour
	{
		void Start()
		{
			FB.Init();
			// The hooks are set in Start, so logins made through Social reach this class once it
			// has started.
			Social.OnLogin = Login;
			Social.OnLogOut = Logout;
		}

		void Login(UnityAction<bool> callback, SocialInfo info, string username, string password)
		{
			FB.LogInWithReadPermissions(new List<string> { "public_profile", "email" }, delegate(LoginResult login) {
				if (login.Error != null)
				{
					Debug.LogError("Facebook login failed: " + login.Error);
					Answer(callback, false);
					return;
				}

				FB.API("/me?fields=first_name,last_name,email", HttpMethod.GET, delegate(GraphResult me) {
					if (me.Error != null)
					{
						Debug.LogError("Facebook profile query failed: " + me.Error);
						Answer(callback, false);
						return;
					}

					info.loggedIn = true;
					info.userId = login.AccessToken.UserId;
					info.accessToken = login.AccessToken.TokenString;
					info.network = "Facebook";
					info.firstName = Field(me.ResultDictionary, "first_name");
					info.lastName = Field(me.ResultDictionary, "last_name");
					info.email = Field(me.ResultDictionary, "email");

					FB.API("/me/friends?fields=id,first_name,last_name", HttpMethod.GET, delegate(GraphResult friends) {
						info.friends = Friends(friends);
						// The top friends start as a copy of the friends list, so adding to or
						// removing from one list leaves the other as it is.
						info.topFriends = new List<UserInfo> (info.friends);

						// Success is reported only after the friends query has answered and the
						// user has been submitted.
						Social.SubmitUser();
						Answer(callback, true);
					});
				});
			});
		}

		void Logout()
		{
			FB.LogOut();
			Social.Info.loggedIn = false;
		}

		static string Field(Dictionary<string, object> values, string name)
		{
			object value;
			// A missing key gives an empty string. A present value is turned to text by
			// concatenation, so a null value also gives an empty string.
			return values.TryGetValue(name, out value) ? value + string.Empty : string.Empty;
		}

		/// <summary>
		/// The friends' entries of a friends query; none when it failed.
		/// </summary>
		static List<UserInfo> Friends(GraphResult result)
		{
			List<UserInfo> friends = new List<UserInfo> ();
			object data;
			if (result.Error != null || !result.ResultDictionary.TryGetValue("data", out data))
			{
				Debug.LogError("Facebook friends query failed: " + result.Error);
				return friends;
			}

			foreach (Dictionary<string, object> friend in (List<object>)data)
			{
				friends.Add(new UserInfo { id = Field(friend, "id"), firstName = Field(friend, "first_name"), lastName = Field(friend, "last_name") });
			}
			return friends;
		}

		static void Answer(UnityAction<bool> callback, bool success)
		{
			if (null != callback) callback(success);
		}
	}
}
