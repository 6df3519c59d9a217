/*
 * Drives a protective ring in the runner. The ring loops its Idle animation until the object
 * tagged 药丸 touches it. It then plays Hit, attaches itself to that object and marks the player as
 * shielded. Touching an obstacle plays Die, and when that animation completes the ring clears the
 * shield and destroys itself, but only while the player still exists.
 */
using UnityEngine;
using DragonBones;


public class ProtectRing_Parkour : MonoBehaviour
{
    public UnityArmatureComponent ringAnim_Pill;
    void Start()
    {
        ringAnim_Pill.animation.Play("Idle", 0);
        ringAnim_Pill.AddEventListener(EventObject.COMPLETE, ToDoNext);
    }


    void ToDoNext(string type, EventObject eventObj)
    {
        switch (type)
        {
            case EventObject.COMPLETE:
                switch (eventObj.animationState.name)
                {
                    case "Die":
                        DestoryRing();
                        break;
                }
                break;
        }
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "药丸")
        {
            ringAnim_Pill.animation.Play("Hit",1);
            // Passing false keeps local values. Zeroing the local position then centres the ring
            // on its new parent.
            gameObject.transform.SetParent(collision.gameObject.transform,false);
            gameObject.transform.localPosition = Vector2.zero;
            Player_Parkour.Instance().hasRing = true;
        }

        if (collision.gameObject.tag == "障碍物")
        {
            ringAnim_Pill.animation.Play("Die",1);
        }

    }

    private void DestoryRing()
    {
        // If the player is gone, the ring is left in place.
        if (Manager_Parkour.Instance().playerObj != null)
        {
            Player_Parkour.Instance().hasRing = false;
            Debug.Log("删除防护圈");
            Destroy(gameObject);
        }
    }
}
