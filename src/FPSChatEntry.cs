/*
 * Holds one chat line, a sender name and text, both empty by default.
 */
using System;

[Serializable]
public class FPSChatEntry
{
	public string name;
	public string text;

	public FPSChatEntry()
	{
		name = string.Empty;
		text = string.Empty;
	}
}
