using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// You can register listners by calling QuickCall<YOUR_MESSAGE_TYPE>.RegisterListener(YOUR_LISTNER_FUNCITION);
/// To unsubscribe call
/// QuickCall<YOUR_MESSAGE_TYPE>.RemoveListner(YOUR_LISTNER_FUNCITION);
/// </summary>

#region QuickCallMSGD
//Listner storage class
public class Listener
{
	//Type of message
	public readonly Type MessageType;

	//Method to be invoked
	public readonly Delegate Handler;

	//Subcriber
	public readonly object Instance;

	public Listener(Delegate handler, Type mtype, object instance)
	{
		Handler = handler;
		MessageType = mtype;
		Instance = instance;
	}
}

//Messaging serivce and storage
public static class QuickCall<T>
{

	//Here is where all the Listeners are stored
	private static readonly List<Listener> listners = new List<Listener>();

	//Register Listener 

	public static void RegisterListener(Action<T> listener)
	{
		lock (listners)
		{
			// The target is stored but matching and removal go by delegate equality.
			listners.Add(new Listener(listener, typeof(T), listener.Target));
		}
	}

	// Invoke a message of type T

	public static void Invoke(T oType)
	{
		// Snapshots handlers into an array so a handler may register or remove listeners during
		// dispatch. This read takes no lock, unlike the writers.
		Listener[] handlers = listners.Where(o => IsMatch(o.MessageType, typeof(T))).ToArray();

		for (int n = 0; n < handlers.Length; n++)
		{
			// DynamicInvoke wraps exceptions from handlers in TargetInvocationException, and one
			// throwing handler stops the rest.
			Invoke(handlers[n].Handler, oType);
		}
	}

	//Remove listener from subscriptions

	public static void RemoveListner(Action<T> listener)
	{
		lock (listners)
		{
			// Removes every registration equal to this delegate, so a listener registered twice
			// goes away in one call.
			listners.RemoveAll(o => (Action<T>)o.Handler == listener);
		}
	}

	// Removes all subscriptions

	public static void RemoveAllListners()
	{
		lock (listners)
		{
			listners.Clear();
		}
	}

	//Private methods to invoke and compare listener messages


	private static void Invoke(Delegate handler, object message)
	{
		handler.DynamicInvoke(message);
	}

	private static bool IsMatch(Type subscriptionType, Type messagetype)
	{
		return subscriptionType == messagetype;
	}

	public static int GetTotalAmountOfListners()
	{
		return listners.Count;
	}
}

#endregion

public class MsgResetAndLoadMainScreen
{
	public MsgResetAndLoadMainScreen() { }
}

public class MsgStartRun
{
	public MsgStartRun() { }
}

public class MsgPauseGame
{
    public bool isPaused;

    public MsgPauseGame(bool isPaused)
    {
        this.isPaused = isPaused;
    }
}

public class MsgOnPlayerKilled
{
    public int playerID;

    public MsgOnPlayerKilled(int playerID)
    {
        this.playerID = playerID;
    }
}

public class MsgRevive
{
    public MsgRevive() { }
}

public class OnCurrenciesUpdated
{
    public OnCurrenciesUpdated() { }
}

public class OnTotalScoreUpdated
{
    public OnTotalScoreUpdated() { }
}

public class OnPlayerInventoryChanged
{
    public OnPlayerInventoryChanged() { }
}

public class OnScoreMultiplayersChanged
{
    public OnScoreMultiplayersChanged() { }
}

public class OnLanguageChanged
{
    public OnLanguageChanged() { }
}

public class OnTutorialStarted
{
    public OnTutorialStarted() { }
}

public class OnTutorialDone
{
    public OnTutorialDone() { }
}
