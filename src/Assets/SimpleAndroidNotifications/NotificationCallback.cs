/*
 * Plain data object pairing an integer Id with a string Data value.
 */
namespace Assets.SimpleAndroidNotifications {
	public class NotificationCallback {
		public int Id;
		public string Data;
	}
}
