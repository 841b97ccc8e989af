namespace NorriLix
{
	/// <summary>
	/// Ad units per store; read from Resources/Config/AdConfig.
	/// </summary>
	public class AdConfig
	{
		public StoreAds Android;

		public class StoreAds
		{
			public AdMobUnits AdMob;
		}

		public class AdMobUnits
		{
			public string AdUnit;
		}
	}
}
