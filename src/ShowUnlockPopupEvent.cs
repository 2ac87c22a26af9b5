/*
 * Message object whose only field is the string Message.
 */
using UnityEngine;

public class ShowUnlockPopupEvent
{
	public string Message;
}
