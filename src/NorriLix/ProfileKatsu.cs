using System.Collections.Generic;

namespace NorriLix
{
	/// <summary>
	/// The set of loaded profiles, handed to the cloud save and back.
	/// </summary>
	public class ProfileKatsu
	{
		public List<Profile> Objects = new List<Profile>();
	}
}
