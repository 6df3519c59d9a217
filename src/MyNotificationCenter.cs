using System.Collections.Generic;

/// <summary>
/// Passes each posted notification to the observers of its name.
/// </summary>
public class MyNotificationCenter
{
    private static MyNotificationCenter _instance;
    private Dictionary<string, List<EventListenerDelegate>> observers = new Dictionary<string, List<EventListenerDelegate>>();

    public static MyNotificationCenter GetInstance()
    {
        if (_instance == null)
        {
            _instance = new MyNotificationCenter();
        }
        return _instance;
    }

    public void RegisterObserver(string name, EventListenerDelegate listener)
    {
        if (!observers.ContainsKey(name))
        {
            observers[name] = new List<EventListenerDelegate>();
        }
        observers[name].Add(listener);
    }

    public void RemoveObserver(string name, EventListenerDelegate listener)
    {
        if (observers.ContainsKey(name))
        {
            observers[name].Remove(listener);
        }
    }

    public void PostNotification(NotifyEvent evt)
    {
        if (!observers.ContainsKey(evt.name))
        {
            return;
        }
        // A copy, so an observer may register or remove observers while it is called.
        foreach (EventListenerDelegate listener in observers[evt.name].ToArray())
        {
            listener(evt);
        }
    }
}
