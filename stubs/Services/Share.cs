// Stand-in for the feedback mail: prints that the mail would open.
using UnityEngine;

namespace SeltaVex
{
	public static class Share
	{
		public static void SendFeedback()
		{
			Debug.Log("[share] feedback mail opens");
		}
	}
}
