using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Facebook.Unity;

namespace NorriLix
{
	/// <summary>
	/// Bridges Social's login and logout to Facebook; a login also signs in to the cloud through
	/// Social.SubmitUser.
	/// </summary>
	public class FacebookSocial : MonoBehaviour
	{
		void Start()
		{
			FB.Init();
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
					info.firstName = Field(me, "first_name");
					info.lastName = Field(me, "last_name");
					info.email = Field(me, "email");

					Social.SubmitUser();
					Answer(callback, true);
				});
			});
		}

		void Logout()
		{
			FB.LogOut();
			Social.Info.loggedIn = false;
		}

		static string Field(GraphResult result, string name)
		{
			object value;
			return result.ResultDictionary.TryGetValue(name, out value) ? value + string.Empty : string.Empty;
		}

		static void Answer(UnityAction<bool> callback, bool success)
		{
			if (null != callback) callback(success);
		}
	}
}
