/*
 * Static front end for social features. Login, logout, invites, posts and profile pictures are
 * passed to assignable handler delegates. User, score, gift and leaderboard calls go to Cloud,
 * built from the fields of one shared SocialInfo. Each delegate call is skipped silently when no
 * handler is assigned, so the caller's callback is not invoked. Leaderboard fetches store their
 * results back into the shared info before notifying the caller.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

namespace NorriLix
{
	public class Social : MonoBehaviour
	{
		/// <summary>
		/// A single instance is shared by every caller. Login passes this same object to the
		/// OnLogin handler, and Info returns it.
		/// </summary>
		private static SocialInfo _info = new SocialInfo ();
		public static SocialInfo Info { get { return _info; } }
		public static UnityAction<UnityAction<bool>, SocialInfo, string, string> OnLogin;
		public static UnityAction OnLogOut;
		public static UnityAction<UnityAction<bool>> OnInvite;
		public static UnityAction<UnityAction<bool>> OnPostRecommend;
		public static UnityAction<UnityAction<bool>, int> OnPostScore;
		public static UnityAction<UnityAction<bool>, string> OnPostAchievement;
		public static UnityAction<string, UnityAction<Texture2D>> OnGetProfilePicture;

		public static void Login (UnityAction<bool> callback, string username = null, string password = null)
		{
			if (null != OnLogin) OnLogin (callback, _info, username, password);
		}

		public static void Logout ()
		{
			if (null != OnLogOut) OnLogOut ();
		}

		public static void Invite (UnityAction<bool> callback = null)
		{
			if (null != OnInvite) OnInvite (callback);
		}

		public static void PostRecommend (UnityAction<bool> callback)
		{
			if (null != OnPostRecommend) OnPostRecommend (callback);
		}

		/// <summary>
		/// The handler takes the callback first and the id second, the reverse of this method's
		/// parameter order.
		/// </summary>
		public static void PostAchivement (string id, UnityAction<bool> callback)
		{
			if (null != OnPostAchievement) OnPostAchievement (callback, id);
		}

		public static void PostScore (int score, UnityAction<bool> callback)
		{
			if (null != OnPostScore) OnPostScore (callback, score);
		}

		/// <summary>
		/// Reads Info at call time, so any field not yet assigned is sent as null. Empty strings
		/// fill the remaining positions.
		/// </summary>
		public static void SubmitUser ()
		{
			Cloud.SubmitUser (Info.userId, Info.network, Info.firstName, Info.lastName, string.Empty, Info.email, string.Empty, string.Empty, string.Empty);
		}

		public static void SubmitScore (int score)
		{
			Cloud.SubmitScore (Info.userId, Info.network, Info.firstName, Info.lastName, score);
		}

		public static void GetGift (UnityAction callback)
		{
			// Hands Cloud the shared gifts list itself, not a copy.
			Cloud.GetGift (Info.gifts, callback);
		}

		public static void SendGift (string receiverId, string payload, UnityAction<bool, int> callback)
		{
			Cloud.SendGift (receiverId, Info.network, payload, callback);
		}

		public static void AcceptGift (string requestId, UnityAction<bool> callback)
		{
			Cloud.AcceptGift (requestId, callback);
		}

		public static void IgnoreGift (string requestId, UnityAction<bool> callback)
		{
			Cloud.IgnoreGift (requestId, callback);
		}

		public static void GetTopWorld (int limit, UnityAction callback = null)
		{
			// The delivered list replaces topWorlds outright before the optional callback runs. A
			// null callback still leaves the list stored.
			Cloud.GetTopWorld (Info.network, limit, delegate(List<UserInfo> topWorlds) {
				_info.topWorlds = topWorlds;
				if (null != callback) callback ();
			});
		}

		public static void GetTopFriends (int limit, UnityAction callback = null)
		{
			// Same pattern as GetTopWorld, but the result replaces topFriends.
			Cloud.GetTopFriends (Info.network, limit, delegate(List<UserInfo> topFriends) {
				_info.topFriends = topFriends;
				if (null != callback) callback ();
			});
		}

		public static void GetProfilePicture (string userId, UnityAction<Texture2D> callback)
		{
			if (null != OnGetProfilePicture) OnGetProfilePicture (userId, callback);
		}
	}

	/// <summary>
	/// Mutable state of the current social session. List fields start as empty lists, while string
	/// and texture fields start null.
	/// </summary>
	public class SocialInfo
	{
		public bool loggedIn = false;
		public List<UserInfo> friends = new List<UserInfo> ();
		public string userId;
		public string accessToken;
		public string network;
		public string firstName;
		public string lastName;
		public string email;
		public Texture2D picture;
		public List<UserInfo> topFriends = new List<UserInfo> ();
		public List<UserInfo> topWorlds = new List<UserInfo> ();
		public List<RequestInfo> gifts = new List<RequestInfo> ();
	}

	public class UserInfo
	{
		public string id;
		public string firebaseId;
		public string firstName;
		public string lastName;
		public Texture2D picture;
		public int score;
	}

	/// <summary>
	/// One gift request entry of the kind held in SocialInfo.gifts.
	/// </summary>
	public class RequestInfo
	{
		public string requestId;
		public string senderId;
		public string payload;

		public string firstName;
		public string lastName;
		public Texture2D picture;
	}
}
