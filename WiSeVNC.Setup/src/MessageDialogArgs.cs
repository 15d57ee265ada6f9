/*
 * Event arguments describing a message box request: text, caption, buttons, icon and a default
 * result. Only the message is required; the others default to an empty caption, an OK button, no
 * icon and no result.
 */
using System;
using System.Windows;

#region class MessageDialogArgs

internal sealed class MessageDialogArgs: EventArgs
{
	#region fields

	private string message;
	private string caption;
	private MessageBoxButton buttons;
	private MessageBoxImage icon;
	private MessageBoxResult result;
	private MessageBoxResult answer;

	#endregion

	#region constructors

	public MessageDialogArgs(string message, string caption = "", MessageBoxButton buttons = MessageBoxButton.OK, MessageBoxImage icon = MessageBoxImage.None, MessageBoxResult result = MessageBoxResult.None)
	{
		this.message = message;
		this.caption = caption;
		this.buttons = buttons;
		this.icon = icon;
		this.result = result;
	}

	#endregion
}

#endregion
