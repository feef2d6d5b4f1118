// Plain stand-in for the real-time multiplayer messaging service: no server is reached; it keeps
// each message sent, with whom it was sent to.
using System.Collections.Generic;

namespace Multiplayer
{
	public class SentMessage
	{
		public bool reliable;
		public string participantId;
		public byte[] data;
	}

	public static class RealTimeMultiplayer
	{
		public static readonly List<SentMessage> Sent = new List<SentMessage>();

		public static void SendMessage(bool reliable, string participantId, byte[] data)
		{
			Sent.Add(new SentMessage { reliable = reliable, participantId = participantId, data = data });
		}
	}
}
