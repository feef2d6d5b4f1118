// Plain stand-in for HUDText's example ChatManager: keeps the chat participants.
using System.Collections.Generic;
using UnityEngine;

public class ChatManager : MonoBehaviour
{
	public static ChatManager instance;

	List<ChatParticipant> mParticipants = new List<ChatParticipant>();

	void Awake()
	{
		instance = this;
	}

	public void AddParticipant(ChatParticipant p)
	{
		mParticipants.Add(p);
	}
}
