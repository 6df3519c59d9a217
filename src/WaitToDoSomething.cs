using System.Collections;
using UnityEngine;

/// <summary>
/// Runs an action after some seconds of game time.
/// </summary>
public class WaitToDoSomething : MonoBehaviour
{
    public void DoThis(float seconds, System.Action action)
    {
        StartCoroutine(Wait(seconds, action));
    }

    IEnumerator Wait(float seconds, System.Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }
}
