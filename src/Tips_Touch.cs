using UnityEngine;

/// <summary>
/// The click hint: a hand shown where the player should touch next.
/// </summary>
public class Tips_Touch : MonoBehaviour
{
    public GameObject click;

    void Awake()
    {
        if (click == null)
        {
            click = new GameObject("click");
            click.transform.SetParent(transform, false);
        }
        click.SetActive(false);
    }

    public void ShowClick(Vector3 position)
    {
        click.transform.position = position;
        click.SetActive(true);
        Debug.Log("hint at " + position);
    }

    public void Close()
    {
        click.SetActive(false);
        Debug.Log("hint closed");
    }
}
