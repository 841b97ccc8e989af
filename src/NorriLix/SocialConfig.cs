namespace NorriLix
{
	/// <summary>
	/// Read from Resources/Config/SocialConfig.
	/// </summary>
	public class SocialConfig
	{
		/// <summary>
		/// Seconds a player waits before sending the same friend another gift.
		/// </summary>
		public int GiftDelay;
	}
}
