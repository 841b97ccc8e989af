using UnityEngine.Events;

namespace NorriLix
{
	/// <summary>
	/// Rewarded video facade; an ad adapter fills the hooks in its Start.
	/// </summary>
	public static class Ad
	{
		public class Result
		{
			public bool okay;
		}

		public static UnityAction<Result> OnShowAd;
		public static UnityAction<Result> OnGetReady;

		static UnityAction<bool> _callback;

		/// <summary>
		/// False when no adapter is set or no ad is loaded.
		/// </summary>
		public static bool Ready()
		{
			Result result = new Result();
			if (null != OnGetReady) OnGetReady(result);
			return result.okay;
		}

		/// <summary>
		/// The callback is kept before the adapter is asked, because an ad may finish (and call
		/// HandleVideoClosed) before OnShowAd returns. When nothing showed, it is answered false.
		/// </summary>
		public static void Show(UnityAction<bool> callback)
		{
			_callback = callback;
			Result result = new Result();
			if (null != OnShowAd) OnShowAd(result);
			if (!result.okay) HandleVideoClosed(false);
		}

		/// <summary>
		/// Answers the kept callback once.
		/// </summary>
		public static void HandleVideoClosed(bool success)
		{
			UnityAction<bool> callback = _callback;
			_callback = null;
			if (null != callback) callback(success);
		}
	}
}
