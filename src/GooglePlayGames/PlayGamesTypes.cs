/*
 * Play Games client contracts and enums. They cover a native-client factory for platform
 * configuration, the token client, player stats and popup gravity, along with leaderboard, video
 * capture and event enums and the events client.
 */
using System;
using System.Collections.Generic;

namespace GooglePlayGames
{
	internal interface IClientImpl
	{
		GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration(GooglePlayGames.BasicApi.PlayGamesClientConfiguration clientConfig);
		TokenClient CreateTokenClient(bool reset);
		/// <summary>
		/// The result is delivered through the callback, with a status code alongside the stats.
		/// </summary>
		void GetPlayerStats(IntPtr apiClientPtr, Action<GooglePlayGames.BasicApi.CommonStatusCodes, GooglePlayGames.BasicApi.PlayerStats> callback);
		void SetGravityForPopups(IntPtr apiClient, GooglePlayGames.BasicApi.Gravity gravity);
	}

	internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}

namespace GooglePlayGames.BasicApi
{
	public enum DataSource
	{
		ReadCacheOrNetwork,
		ReadNetworkOnly,
	}

	public enum Gravity
	{
		TOP					= 48,
		BOTTOM				= 80,
		LEFT				= 3,
		RIGHT				= 5,
		CENTER_HORIZONTAL	= 1,
	}

	public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);

	/// <summary>
	/// The leaderboard enums start at 1, so default(LeaderboardCollection) is 0 and matches no
	/// member.
	/// </summary>
	public enum LeaderboardCollection
	{
		Public = 1,
		Social = 2,
	}

	public enum LeaderboardStart
	{
		TopScores = 1,
		PlayerCentered = 2,
	}

	public enum LeaderboardTimeSpan
	{
		Daily = 1,
		Weekly = 2,
		AllTime = 3,
	}

	public enum VideoCaptureMode
	{
		/// <summary>
		/// Unknown is -1 in the video enums, so 0 remains a real value (File, SD).
		/// </summary>
		Unknown = -1,
		File = 0,
		Stream = 1,
	}

	public enum VideoCaptureOverlayState
	{
		Unknown = -1,
		Shown = 1,
		Started = 2,
		Stopped = 3,
		Dismissed = 4,
	}

	public enum VideoQualityLevel
	{
		Unknown = -1,
		SD = 0,
		HD = 1,
		XHD = 2,
		FullHD = 3,
	}
}

namespace GooglePlayGames.BasicApi.Events
{
	public enum EventVisibility
	{
		Hidden = 1,
		Revealed = 2,
	}

	public interface IEventsClient
	{
		void FetchAllEvents(DataSource source, Action<ResponseStatus, List<IEvent>> callback);
		void FetchEvent(DataSource source, string eventId, Action<ResponseStatus, IEvent> callback);
		/// <summary>
		/// The step count is a uint, so a negative increment cannot be expressed.
		/// </summary>
		void IncrementEvent(string eventId, uint stepsToIncrement);
	}
}
