using Xunit;

/// <summary>
/// The jobs, played through the host as a player would.
/// </summary>
public class JobTests
{
	[Fact]
	public void StartShowsTheMenuWithAdsForAPlayerWhoHasNotPaid()
	{
		using (HostRun run = new HostRun())
		{
			string output = run.Play("show");
			Assert.Contains("[ads] run", output);
			Assert.Contains("page: MainScene", HostRun.LastShow(output));
		}
	}
}
