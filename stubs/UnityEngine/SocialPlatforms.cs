// Stand-in for the engine's UnityEngine.SocialPlatforms namespace (imported by the scripts, nothing of it is called).
namespace UnityEngine.SocialPlatforms
{
	public enum UserScope { Global, FriendsOnly }
}
