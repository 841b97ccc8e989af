/*
 * Turns the game's cloud requests into calls on replaceable hooks. User and score submissions
 * become string dictionaries built on one shared base. Saves, loads, leaderboards and gifts pass
 * their arguments and callbacks straight through. Accepting and ignoring a gift share one hook,
 * told apart by a leading bool.
 */
using System.Collections.Generic;
using UnityEngine.Events;

namespace NorriLix
{
	/// <summary>
	/// Cloud facade; a cloud adapter (FirebaseCloud) fills the hooks in its Start. With a hook
	/// unset, nothing happens and the callback is never called.
	/// </summary>
	public static class Cloud
	{
		public static UnityAction<UnityAction<bool>> OnSaveProfile;
		public static UnityAction<UnityAction<bool>> OnLoadProfile;
		public static UnityAction<Dictionary<string, string>> OnSubmitUser;
		public static UnityAction<Dictionary<string, string>> OnSubmitScore;
		/// <summary>
		/// Top world and top friends each take a network name and a result limit, and answer with a
		/// list of UserInfo.
		/// </summary>
		public static UnityAction<string, int, UnityAction<List<UserInfo>>> OnGetTopWorld;
		public static UnityAction<string, int, UnityAction<List<UserInfo>>> OnGetTopFriends;
		public static UnityAction<string, string, string, UnityAction<bool, int>> OnSendGift;
		public static UnityAction<List<RequestInfo>, UnityAction> OnGetGift;
		public static UnityAction<bool, string, UnityAction<bool>> OnUpdateGift;

		public static void SaveProfile(UnityAction<bool> callback)
		{
			if (null != OnSaveProfile) OnSaveProfile(callback);
		}

		public static void LoadProfile(UnityAction<bool> callback)
		{
			if (null != OnLoadProfile) OnLoadProfile(callback);
		}

		/// <summary>
		/// The extra values are slots Social.SubmitUser passes empty; they are stored with the user.
		/// </summary>
		public static void SubmitUser(string userId, string network, string firstName, string lastName, string extra1, string email, string extra2, string extra3, string extra4)
		{
			// The base holds uid, network, first_name and last_name, and the five extra keys are
			// added after it, so the handler gets nine entries even when some values are empty.
			Dictionary<string, string> data = UserData(userId, network, firstName, lastName);
			data["extra1"] = extra1;
			data["email"] = email;
			data["extra2"] = extra2;
			data["extra3"] = extra3;
			data["extra4"] = extra4;
			if (null != OnSubmitUser) OnSubmitUser(data);
		}

		public static void SubmitScore(string userId, string network, string firstName, string lastName, int score)
		{
			Dictionary<string, string> data = UserData(userId, network, firstName, lastName);
			// The score travels as decimal text, so 1250 becomes "1250"; every value in the
			// dictionary is a string.
			data["score"] = score.ToString();
			if (null != OnSubmitScore) OnSubmitScore(data);
		}

		public static void GetTopWorld(string network, int limit, UnityAction<List<UserInfo>> callback)
		{
			if (null != OnGetTopWorld) OnGetTopWorld(network, limit, callback);
		}

		public static void GetTopFriends(string network, int limit, UnityAction<List<UserInfo>> callback)
		{
			if (null != OnGetTopFriends) OnGetTopFriends(network, limit, callback);
		}

		public static void SendGift(string receiverId, string network, string payload, UnityAction<bool, int> callback)
		{
			if (null != OnSendGift) OnSendGift(receiverId, network, payload, callback);
		}

		public static void GetGift(List<RequestInfo> requestInfoList, UnityAction callback)
		{
			if (null != OnGetGift) OnGetGift(requestInfoList, callback);
		}

		public static void AcceptGift(string requestId, UnityAction<bool> callback)
		{
			// Accept and ignore share OnUpdateGift: a first argument of true marks acceptance, and
			// false, in IgnoreGift, marks refusal.
			if (null != OnUpdateGift) OnUpdateGift(true, requestId, callback);
		}

		public static void IgnoreGift(string requestId, UnityAction<bool> callback)
		{
			if (null != OnUpdateGift) OnUpdateGift(false, requestId, callback);
		}

		/// <summary>
		/// A new dictionary is built on each call, so each submission owns its data and the handler
		/// may keep it.
		/// </summary>
		static Dictionary<string, string> UserData(string userId, string network, string firstName, string lastName)
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data["uid"] = userId;
			data["network"] = network;
			data["first_name"] = firstName;
			data["last_name"] = lastName;
			return data;
		}
	}
}
