// Stand-in for the Unity engine: Social and the UnityEngine.SocialPlatforms(.GameCenter, .Impl) namespaces.
// No user is ever signed in, so reports fail.
using System;

namespace UnityEngine
{
	public static class Social
	{
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback?.Invoke(false);
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform { }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform : ISocialPlatform { }
}

namespace UnityEngine.SocialPlatforms.Impl
{
	public class LocalUser { }
}
