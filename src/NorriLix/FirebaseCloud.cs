/*
 * Connects the game's Cloud events to Firebase Authentication and the Realtime Database. Each
 * request runs as a Unity coroutine that yields once per frame until its Firebase task completes.
 * SubmitUserCoroutine signs in and sets _userId and _isAuth. The score, save, load and leaderboard
 * coroutines wait on that flag while Social.Info.loggedIn is true, and stop if _userId is still
 * empty. Data lives under UserInfo/{id}, Score/AllTime/{id}, Save/{id} and Gift/{receiver
 * id}/{push key}, plus a node per network name that maps a network user id to a Firebase id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Firebase;
using Firebase.Database;
using UnityEngine;
using Firebase.Auth;
using Firebase.Unity.Editor;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine.Networking;
using UnityEngine.Events;

namespace NorriLix {
    public class FirebaseCloud : MonoBehaviour {
        /// <summary>
        /// Becomes true only after a sign-in succeeds, and SubmitUserCoroutine resets it to false
        /// first, so coroutines started during a new sign-in wait for that sign-in to finish.
        /// </summary>
        private bool _isAuth = false;
        private FirebaseAuth _auth;
        private DatabaseReference _databaseReference;
        /// <summary>
        /// Firebase user id of the signed-in player; it stays empty until a sign-in succeeds.
        /// </summary>
        private string _userId = string.Empty;

        /// <summary>
        /// Each Cloud handler only starts the matching coroutine on this component, so the work
        /// spreads across frames and stops if this GameObject is disabled or destroyed.
        /// </summary>
        void Start () {
            Cloud.OnLoadProfile += LoadProfile;
            Cloud.OnSaveProfile += SaveProfile;
            Cloud.OnSubmitUser += SubmitUser;
            Cloud.OnSubmitScore += SubmitScore;
            Cloud.OnGetTopFriends += GetTopFriends;
            Cloud.OnGetTopWorld += GetTopWorld;
            Cloud.OnSendGift += SendGift;
            Cloud.OnGetGift += GetGift;
            Cloud.OnUpdateGift += UpdateGift;

            // Editor-only settings for the default app: the database URL and the service account
            // credentials used when running inside the Unity editor.
            FirebaseEditorExtensions.SetEditorDatabaseUrl(FirebaseApp.DefaultInstance, "https://sample-game.example");
            FirebaseEditorExtensions.SetEditorP12FileName(FirebaseApp.DefaultInstance, "YOUR_P12_FILE.p12");
            FirebaseEditorExtensions.SetEditorServiceAccountEmail(FirebaseApp.DefaultInstance, "YOUR_SERVICE_ACCOUNT_EMAIL");
            FirebaseEditorExtensions.SetEditorP12Password(FirebaseApp.DefaultInstance, "YOUR_P12_PASSWORD");
            _databaseReference = FirebaseDatabase.DefaultInstance.RootReference;
        }

        private void SubmitUser(Dictionary<string, string> dataDic)
        {
            StartCoroutine(SubmitUserCoroutine(dataDic));
        }

        private void SubmitScore(Dictionary<string, string> dataDic)
        {
            StartCoroutine(SubmitScoreCoroutine(dataDic));
        }

        private void SaveProfile(UnityAction<bool> callback)
        {
            StartCoroutine(SaveProfileCoroutine(callback));
        }

        private void LoadProfile(UnityAction<bool> callback)
        {
            StartCoroutine(LoadProfileCoroutine(callback));
        }

        private void GetTopWorld(string network, int limit, UnityAction<List<UserInfo>> callback)
        {
            StartCoroutine(GetTopWorldCoroutine(network, limit, callback));
        }

        private void GetTopFriends(string network, int limit, UnityAction<List<UserInfo>> callback)
        {
            StartCoroutine(GetTopFriendsCoroutine(network, limit, callback));
        }

        private void SendGift(string receiverId, string network, string payload, UnityAction<bool, int> callback)
        {
            StartCoroutine(SendGiftCoroutine(receiverId, network, payload, callback));
        }

        private void GetGift(List<RequestInfo> requestInfoList, UnityAction callback)
        {
            StartCoroutine(GetGiftCoroutine(requestInfoList, callback));
        }

        private void UpdateGift(bool accept, string requestId, UnityAction<bool> callback)
        {
            StartCoroutine(UpdateGiftCoroutine(accept, requestId, callback));
        }

        /// <summary>
        /// dataDic must hold "network", and for "Facebook" also "first_name" and "last_name", or
        /// the indexer throws; a network value other than the two handled here signs in nobody and
        /// leaves _isAuth false.
        /// </summary>
        IEnumerator SubmitUserCoroutine(Dictionary<string, string> dataDic)
        {
            _isAuth = false;
            _auth = FirebaseAuth.DefaultInstance;

            if (dataDic["network"] == "Facebook")
            {
                // The Facebook sign-in is built from the access token already held in Social.Info.
                var credential = FacebookAuthProvider.GetCredential(Social.Info.accessToken);

                var task = _auth.SignInWithCredentialAsync(credential);
                // Yielding null until the task completes keeps the main thread running, and
                // task.Result is read only after completion.
                while (!task.IsCompleted) { yield return null; }

                // A canceled or faulted sign-in ends here with _isAuth still false, so waiting
                // coroutines keep waiting for as long as Social.Info.loggedIn stays true.
                if (task.IsCanceled) {
                    Debug.LogError("SignInWithCredentialAsync was canceled.");
                    yield break;
                } else if (task.IsFaulted) {
                    Debug.LogError("SignInWithCredentialAsync encountered an error: " + task.Exception);
                    yield break;
                }

                var user = task.Result;
                // The id and the flag are both set before the next yield, so any coroutine that
                // resumes after seeing _isAuth also sees the new _userId.
                _userId = user.UserId;
                _isAuth = true;

                // The display name joins the two names with a space, for example "Ann" and "Lee"
                // give "Ann Lee".
                UserProfile profile = new UserProfile
                {
                    DisplayName = dataDic["first_name"] + " " + dataDic["last_name"],
                };

                var updateProfileTask = user.UpdateUserProfileAsync(profile);
                while (!updateProfileTask.IsCompleted) { yield return null; }

                Debug.LogFormat("User signed in successfully: {0} ({1})", user.DisplayName, user.UserId);
            }
            else if (dataDic["network"] == "Private")
            {
                var task = _auth.SignInAnonymouslyAsync();
                while (!task.IsCompleted) { yield return null; }
                if (task.IsCanceled)
                {
                    Debug.LogError("SignInAnonymouslyAsync was canceled.");
                    yield break;
                }
                if (task.IsFaulted)
                {
                    Debug.LogError("SignInAnonymouslyAsync encountered an error: " + task.Exception);
                    yield break;
                }
                _isAuth = true;

                Firebase.Auth.FirebaseUser newUser = task.Result;
                Debug.LogFormat("User signed in successfully: {0} ({1})",
                    newUser.DisplayName, newUser.UserId);

                _userId = newUser.UserId;
            }

            _databaseReference = FirebaseDatabase.DefaultInstance.RootReference;

            yield return null;

            // Every entry of dataDic is copied into the UserInfo record; GetTopWorldCoroutine
            // later reads its "uid", "first_name" and "last_name" children.
            Dictionary<string, object> userInfoEntry = new Dictionary<string, object>();
            foreach (var pair in dataDic)
            {
                userInfoEntry.Add(pair.Key, pair.Value);
            }

            Dictionary<string, object> childUpdate = new Dictionary<string, object>();
            // A slash in a multi-path update key writes a nested child, so a Facebook id 123 is
            // stored at Facebook/123; GetTopFriendsCoroutine and SendGiftCoroutine look it up
            // under Child(network).Child(id).
            childUpdate[dataDic["network"] + "/" + Social.Info.userId] = _userId;

            // The existing record is read so that createdAt keeps the first submit's value; only a
            // new record gets the server timestamp.
            var taskCheckUserInfo = _databaseReference.Child("UserInfo").Child(_userId).GetValueAsync();
            while (!taskCheckUserInfo.IsCompleted) { yield return null; }

            if (taskCheckUserInfo.Result.Value == null)
            {
                userInfoEntry.Add("createdAt", ServerValue.Timestamp);
            }
            else
            {
                userInfoEntry.Add("createdAt", taskCheckUserInfo.Result.Child("createdAt").Value);
            }

            userInfoEntry.Add("updatedAt", ServerValue.Timestamp);

            childUpdate["UserInfo/" + _userId] = userInfoEntry;
            // Both the network mapping and the UserInfo record go in one multi-path update, which
            // Firebase applies as a single write.
            _databaseReference.UpdateChildrenAsync(childUpdate);
        }

        IEnumerator SubmitScoreCoroutine(Dictionary<string, string> dataDic)
        {
            // wait for user login
            while (!_isAuth && Social.Info.loggedIn) { yield return null; }
            
            if (!Social.Info.loggedIn || string.IsNullOrEmpty(_userId))
                yield break;
            
            Dictionary<string, object> childUpdate = new Dictionary<string, object>();
            // The score is stored as a number, so the world leaderboard, which orders this node by
            // value, ranks it numerically; a non-numeric score throws here.
            childUpdate["Score/AllTime/" + _userId] = int.Parse(dataDic["score"]);
            _databaseReference.UpdateChildrenAsync(childUpdate);
        }

        IEnumerator SaveProfileCoroutine(UnityAction<bool> callback)
        {
            // The loop ends when sign-in finishes or the player logs out, and the check below
            // tells which of the two happened.
            while (!_isAuth && Social.Info.loggedIn) { yield return null; }

            if (!Social.Info.loggedIn || string.IsNullOrEmpty(_userId))
                yield break;

            // Each profile object is saved under its runtime type name as its GetXML string;
            // UpdateChildrenAsync merges, so saved types not in the current list stay in the
            // cloud.
            var profileList = Local.GetProfileKatsu().Objects;
            var dataDict = new Dictionary<string, object>();
            foreach (var profile in profileList) {
                dataDict[profile.GetType().Name] = profile.GetXML();
            }

            var task = _databaseReference.Child("Save").Child(_userId).UpdateChildrenAsync(dataDict);
            while (!task.IsCompleted) { yield return null; }

            // The callback reports true unless the write was canceled or faulted.
            if (callback != null) {
                if (task.IsCanceled || task.IsFaulted) {
                    callback(false);
                } else {
                    callback(true);
                }
            }

            Debug.Log("save profile Finish");
        }

        IEnumerator LoadProfileCoroutine(UnityAction<bool> callback)
        {
            while (!_isAuth && Social.Info.loggedIn) { yield return null; }

            if (!Social.Info.loggedIn || string.IsNullOrEmpty(_userId))
                yield break;
            
            var task = _databaseReference.Child("Save").Child(_userId).GetValueAsync();
            while (!task.IsCompleted) { yield return null; }

            // A faulted read reports false and stops before any local profile is touched.
            if (task.IsFaulted)
            {
                if (callback != null)
                    callback(false);
                yield break;
            }

            if (task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;
                // A missing or empty save node leaves the local profiles as they are and still
                // reports true.
                if (snapshot.HasChildren)
                {
                    var katsu = Local.GetProfileKatsu();
                    var profileList = katsu.Objects;
                    foreach (var profile in profileList)
                    {
                        // A type with no saved child, such as one added after the save, keeps its
                        // local profile.
                        var saved = snapshot.Child(profile.GetType().Name).Value;
                        if (saved != null)
                            profile.Init(saved.ToString());
                    }
                    // Profiles are changed in place on the object from GetProfileKatsu, which is
                    // then handed back to Local.
                    Local.UpdateProfileKatsu(katsu);
                }
                else
                {
                    Debug.Log("no profile found in the cloud");
                }
            }

            if (callback != null)
                callback(true);
            Debug.Log("load profile Finish.");
        }

        IEnumerator GetTopWorldCoroutine(string network, int limit, UnityAction<List<UserInfo>> callback)
        {
            while (!_isAuth && Social.Info.loggedIn) { yield return null; }

            if (!Social.Info.loggedIn || string.IsNullOrEmpty(_userId))
                yield break;

            Debug.Log("GetTopWorldCoroutine");
            List<UserInfo> userInfoList = new List<UserInfo>();

            // OrderByValue with LimitToLast returns the limit highest scores; for example, with
            // limit 3 and scores 10, 40, 25, 90 it returns 40, 25 and 90. The network argument is
            // not used in this query.
            var task = _databaseReference.Child("Score").Child("AllTime").OrderByValue().LimitToLast(limit).GetValueAsync();
            while (!task.IsCompleted) { yield return null; }
            if (task.IsCanceled || task.IsFaulted)
            {
                if (callback != null)
                    callback(new List<UserInfo>());
                yield break;
            }
            else
            {
                DataSnapshot snapShot = task.Result;
                // A dictionary carries no guaranteed order, so the list is sorted again by score
                // before it is returned.
                var dict = snapShot.Value as Dictionary<string, object>;
                if (dict != null)
                {
                    foreach(var keyValue in dict)
                    {
                        UserInfo userInfo = new UserInfo();
                        // Appending an empty string turns the numeric value into text for
                        // int.Parse.
                        userInfo.score = int.Parse(keyValue.Value + string.Empty);
                        userInfo.firebaseId = keyValue.Key;
                        
                        // Each player's UserInfo is read in turn and waited for before the next,
                        // so a limit of n costs n extra reads.
                        var infoTask = _databaseReference.Child("UserInfo").Child(userInfo.firebaseId).GetValueAsync();
                        while (!infoTask.IsCompleted) { yield return null; }
                        DataSnapshot infoSnapShot = infoTask.Result;
                        userInfo.id = infoSnapShot.Child("uid").Value.ToString();
                        userInfo.firstName = infoSnapShot.Child("first_name").Value.ToString();
                        userInfo.lastName = infoSnapShot.Child("last_name").Value.ToString();
                        userInfoList.Add(userInfo);
                    }
                }
            }
            // Descending order puts the highest score at index 0.
            userInfoList = userInfoList.OrderByDescending(item => item.score).ToList();
            if (callback != null)
                callback(userInfoList);
            if (userInfoList.Count > 0)
                Debug.Log("top world: " + userInfoList[0].firstName + " " + userInfoList[0].lastName);
        }

        IEnumerator GetTopFriendsCoroutine(string network, int limit, UnityAction<List<UserInfo>> callback)
        {
            while (!_isAuth && Social.Info.loggedIn) { yield return null; }

            if (!Social.Info.loggedIn || string.IsNullOrEmpty(_userId))
                yield break;

            List<UserInfo> userInfoList = new List<UserInfo>();

            // Each entry of Social.Info.topFriends gets its firebaseId and score set in place
            // before being copied into the result.
            foreach (var fInfo in Social.Info.topFriends)
            {
                // Each friend needs both a network mapping and a score; a friend who has not yet
                // submitted either is left out.
                var idTask = _databaseReference.Child(network).Child(fInfo.id).GetValueAsync();
                while (!idTask.IsCompleted) { yield return null; }
                if (idTask.Result.Value == null)
                    continue;
                fInfo.firebaseId = idTask.Result.Value.ToString();
                
                var scoreTask = _databaseReference.Child("Score").Child("AllTime").Child(fInfo.firebaseId).GetValueAsync();
                while (!scoreTask.IsCompleted) { yield return null; }
                if (scoreTask.Result.Value == null)
                    continue;
                fInfo.score = int.Parse(scoreTask.Result.Value.ToString());
                
                // The result holds copies, so later changes to the topFriends entries do not alter
                // a list already handed to the callback.
                userInfoList.Add(DuplicateData(fInfo));
            }
            userInfoList = userInfoList.OrderByDescending(item => item.score).ToList();
            if (callback != null)
                callback(userInfoList);
        }

        IEnumerator SendGiftCoroutine(string receiverId, string network, string payload, UnityAction<bool, int> callback)
        {
            // The current time comes from a server endpoint whose JSON holds a "timestamp" field,
            // not from the device clock.
            UnityWebRequest www = UnityWebRequest.Get("https://functions.sample-game.example/timestamp");
            yield return www.Send();
            if (www.isNetworkError || www.isHttpError) {
                Debug.Log("send gift timestamp error: " + www.error);
                www.Dispose();
                if (callback != null) {
                    callback(false, 0);
                }
                yield break;
            }
            // nextTimestamp is this value plus GiftDelay, so both must use the same unit.
            int now = (int)JsonConvert.DeserializeObject<JObject>(www.downloadHandler.text)["timestamp"];
            www.Dispose();

            var idTask = _databaseReference.Child(network).Child(receiverId).GetValueAsync();
            while (!idTask.IsCompleted) { yield return null; }
            // A receiver who has not yet submitted a user has no mapping, and gets no gift.
            if (idTask.Result.Value == null) {
                if (callback != null) {
                    callback(false, 0);
                }
                yield break;
            }
            string firebaseReceiverId = idTask.Result.Value.ToString();

            JObject response = null;
            // Finds every gift this sender has already stored under the receiver.
            var task = _databaseReference.Child("Gift").Child(firebaseReceiverId)
                .OrderByChild("sender")
                .EqualTo(_userId)
                .GetValueAsync();

            while (!task.IsCompleted) { yield return null; }
            if (task.Result.Value != null) {
                response = JsonConvert.DeserializeObject<JObject>(task.Result.GetRawJsonValue());
            } 
            // A null Last means the query returned no gifts, so the send goes ahead with no wait.
            if (response != null && response.Last != null) {
                // Sorting by nextTimestamp puts the latest gift last. If its nextTimestamp is 1000
                // and now is 940, leftTime is 60 and the callback gets (false, 60); at 1040
                // leftTime is -40 and the gift is sent.
                var giftsByTime = response.AsJEnumerable().OrderBy(i => i.First["nextTimestamp"]).ToList();
                // Each item is a property keyed by push id, and First is that gift's object.
                var lastGift = (JObject)giftsByTime[giftsByTime.Count - 1].First;
                int leftTime = int.Parse(lastGift["nextTimestamp"].ToString()) - now;
                if (leftTime > 0) {
                    Debug.Log("send gift need to wait: " + leftTime);
                    if (callback != null)
                        callback(false, leftTime);
                    yield break;
                }
            }

            Dictionary<string, object> gift = new Dictionary<string, object>();
            gift["network"] = network;
            gift["receiver"] = firebaseReceiverId;
            gift["sender"] = _userId;
            gift["first_name"] = Social.Info.firstName;
            gift["last_name"] = Social.Info.lastName;
            gift["payload"] = payload;
            // For example, now 1000 and GiftDelay 3600 give a nextTimestamp of 4600.
            gift["nextTimestamp"] = now + (Local.GetConfig(typeof(SocialConfig)) as SocialConfig).GiftDelay;
            // "N" marks a pending gift; GetGiftCoroutine lists only "N" gifts, and
            // UpdateGiftCoroutine replaces the status.
            gift["accept_status"] = "N";

            // Push creates a new unique key under the receiver, so each gift is a separate record.
            var updateTask = _databaseReference.Child("Gift").Child(firebaseReceiverId).Push().UpdateChildrenAsync(gift);
            while (!updateTask.IsCompleted) { yield return null; }

            Debug.Log("send gift response: " + updateTask.Exception);

            if (callback != null) {
                // The second argument is 0 on this path; only the wait check reports a remaining
                // time.
                callback(!updateTask.IsFaulted && !updateTask.IsCanceled, 0);
            }
        }

        IEnumerator GetGiftCoroutine(List<RequestInfo> requestInfoList, UnityAction callback)
        {
            Debug.Log("GetGiftCoroutine");
            // The caller's list is cleared and refilled in place, so it is empty if the query
            // finds no pending gifts.
            requestInfoList.Clear();
            
            JObject response = null;
            var task = _databaseReference.Child("Gift").Child(_userId)
                .OrderByChild("accept_status")
                .EqualTo("N")
                .GetValueAsync();

            while (!task.IsCompleted) { yield return null; }
            Debug.Log("task completed");
            if (task.Result.Value != null) {
                Debug.Log("value != null");
                Debug.Log(task.Result.GetRawJsonValue());
                response = JsonConvert.DeserializeObject<JObject>(task.Result.GetRawJsonValue());
            }

            if (response != null) {
                var giftObj = response.AsJEnumerable();
                foreach (var item in giftObj) {
                    var value = (JObject)item.First;
                    RequestInfo requestInfo = new RequestInfo();
                    // For a top-level property the value's Path is the property name, which is the
                    // gift's push key; UpdateGiftCoroutine takes it as requestId.
                    requestInfo.requestId = item.First.Path;
                    requestInfo.senderId = value["sender"].ToString();
                    requestInfo.payload = value["payload"].ToString();
                    // Appending an empty string gives "" when a name is missing, while sender and
                    // payload use ToString and so must be present.
                    requestInfo.firstName = value["first_name"] + string.Empty;
                    requestInfo.lastName = value["last_name"] + string.Empty;
                    // The picture is set whenever GetProfilePicture invokes this callback, and the
                    // loop does not wait for it, so an entry may still have no picture when
                    // callback() runs.
                    Social.GetProfilePicture(requestInfo.senderId, (Texture2D texture) => {
                        requestInfo.picture = texture;
                    });
                    requestInfoList.Add(requestInfo);
                }
            }
            Debug.Log("get gift response: " + response);

            if (callback != null) {
                callback();
            }
        }

        IEnumerator UpdateGiftCoroutine(bool accept, string requestId, UnityAction<bool> callback)
        {
            // Either new status replaces "N", so the gift no longer appears in GetGiftCoroutine's
            // query.
            string newStatus = accept ? "Y" : "I";
            Dictionary<string, object> statusObj = new Dictionary<string, object>();
            statusObj.Add("accept_status", newStatus);

            // Only accept_status is written, and the gift's other fields stay as they are.
            var task = _databaseReference.Child("Gift").Child(_userId).Child(requestId).UpdateChildrenAsync(statusObj);
            while (!task.IsCompleted) { yield return null; }
            Debug.Log("update gift finish ");

            if (callback != null) {
                callback(!task.IsFaulted && !task.IsCanceled);
            }
        }

        /// <summary>
        /// Field-by-field copy in which picture refers to the same Texture2D as the source.
        /// </summary>
        private UserInfo DuplicateData(UserInfo info) {
            return new UserInfo() {
                id = info.id,
                firebaseId = info.firebaseId,
                firstName = info.firstName,
                lastName = info.lastName,
                picture = info.picture,
                score = info.score
            };
        }
    }
}
