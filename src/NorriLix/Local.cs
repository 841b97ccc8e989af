/*
 * Caches one profile and one config per type in memory. The first request for a type builds it,
 * and later requests return the same object, so a change made by any holder is seen by all of them
 * and written out by SaveProfile. Cloud sync swaps whole profile objects in through
 * UpdateProfileKatsu.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

namespace NorriLix
{
	/// <summary>
	/// Profiles saved on the device (PlayerPrefs, keyed by type name) and configs read from
	/// Resources/Config; one instance of each type.
	/// </summary>
	public static class Local
	{
		static Dictionary<Type, Profile> profiles = new Dictionary<Type, Profile>();
		static Dictionary<Type, object> configs = new Dictionary<Type, object>();

		public static Profile GetProfile(Type type)
		{
			Profile profile;
			if (!profiles.TryGetValue(type, out profile))
			{
				profile = (Profile)Activator.CreateInstance(type);
				// Without a saved key the profile keeps the values of a new instance, for example
				// maxGemBox 25.
				if (PlayerPrefs.HasKey(type.Name))
				{
					profile.Init(PlayerPrefs.GetString(type.Name));
				}
				profiles[type] = profile;
			}
			return profile;
		}

		public static void SaveProfile()
		{
			foreach (Profile profile in profiles.Values)
			{
				PlayerPrefs.SetString(profile.GetType().Name, profile.GetXML());
			}
			PlayerPrefs.Save();
		}

		public static object GetConfig(Type type)
		{
			object config;
			if (!configs.TryGetValue(type, out config))
			{
				XmlReaderSettings settings = new XmlReaderSettings();
				settings.DtdProcessing = DtdProcessing.Prohibit;
				settings.XmlResolver = null;

				string xml = Resources.Load<TextAsset>("Config/" + type.Name).text;
				config = new XmlSerializer(type).Deserialize(XmlReader.Create(new StringReader(xml), settings));
				configs[type] = config;
			}
			return config;
		}

		public static ProfileKatsu GetProfileKatsu()
		{
			ProfileKatsu katsu = new ProfileKatsu();
			katsu.Objects.AddRange(profiles.Values);
			return katsu;
		}

		public static void UpdateProfileKatsu(ProfileKatsu katsu)
		{
			foreach (Profile profile in katsu.Objects)
			{
				// Each incoming profile replaces the cached one of its type. Existing holders keep
				// the old object, unlike Init, which copies fields onto the same object.
				profiles[profile.GetType()] = profile;
			}
			SaveProfile();
		}
	}
}
