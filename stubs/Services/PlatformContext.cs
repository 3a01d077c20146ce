// Stand-ins for the platform and social platform services; they fill their PriveLio.Context slots
// and nothing calls them.
namespace PriveLio
{
	public class PlatformContext
	{
	}

	public class SocialPlatformContext
	{
	}
}
