using UnityEngine;

/// <summary>
/// A notification: its name, such as "Next_Game", and the object that posted it.
/// </summary>
public class NotifyEvent
{
    public string name;
    public GameObject sender;

    public NotifyEvent(string name, GameObject sender)
    {
        this.name = name;
        this.sender = sender;
    }
}
