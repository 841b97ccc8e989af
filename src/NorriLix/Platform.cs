/*
 * Groups the running Unity player, read from Application.platform, into mobile, web, desktop and
 * editor categories.
 */
namespace NorriLix
{
	public class Platform
	{
		public static bool isMobile ()
		{
			return UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android || UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer;
		}

		public static bool isWeb ()
		{
			return UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WebGLPlayer;
		}

		/// <summary>
		/// Only macOS and Windows players count here, so other standalone players, such as Linux,
		/// match none of the four checks.
		/// </summary>
		public static bool isDesktop ()
		{
			return UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXPlayer || UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsPlayer;
		}

		public static bool isEditor ()
		{
			return UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsEditor || UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXEditor;
		}

	}
}
