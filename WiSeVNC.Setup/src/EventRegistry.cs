using System;
using System.Collections.Generic;

#region delegate CallbackHandler

/// <summary>
/// A model's callback: it receives the view's handler for the model's messages.
/// </summary>
internal delegate void CallbackHandler(EventHandler<ResultArgs> handler);

#endregion

#region class EventRegistry

/// <summary>
/// Joins the models that raise messages (e.g. files in use) to the view that answers them,
/// without either holding the other.
/// </summary>
internal static class EventRegistry
{
	private static readonly List<CallbackHandler> callbacks = new List<CallbackHandler>();

	public static void Register(CallbackHandler callback)
	{
		lock (callbacks)
		{
			callbacks.Add(callback);
		}
	}

	/// <summary>
	/// Hands the view's handler to every registered model.
	/// </summary>
	public static void Attach(EventHandler<ResultArgs> handler)
	{
		lock (callbacks)
		{
			foreach (CallbackHandler callback in callbacks)
			{
				callback(handler);
			}
		}
	}
}

#endregion
