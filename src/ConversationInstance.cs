using System;

/// <summary>
/// A conversation: its ID and its lines. An empty ID means no conversation.
/// </summary>
[Serializable]
public class ConversationInstance
{
    public string ID = string.Empty;
    public string[] Lines = new string[0];
}
