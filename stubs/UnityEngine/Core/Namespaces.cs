// Stands in for engine namespaces that the code names in using directives only (no members are called).
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
	}
}

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
	}
}

namespace UnityEngine.Networking
{
	public class UnityWebRequest
	{
	}
}

namespace UnityEngine.Scripting
{
	public class PreserveAttribute : System.Attribute
	{
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
	}
}
