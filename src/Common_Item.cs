using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Base of the items that are touched or dragged onto a drop target. While idle a press on the item
/// calls TouchDown, whose base starts a drag that follows the pointer. A release over a drop target
/// (a collider on maskTarget) sets objHit and calls TouchUpOnHit; a release elsewhere calls TouchUp,
/// and the item goes back to originPos and calls Idle.
/// </summary>
public class Common_Item : MonoBehaviour
{
    /// <summary>
    /// idle: waits for a touch; move: dragged; wait: busy; disable: done.
    /// </summary>
    public enum State
    {
        idle,
        move,
        wait,
        disable,
    }

    public State state;
    public Vector3 originPos;
    public GameObject objHit;
    public LayerMask mask;
    public LayerMask maskTarget;

    void Update()
    {
        switch (state)
        {
            case State.idle:
                UpdateIdle();
                if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject() && HitAtPointer(mask) == gameObject)
                {
                    TouchDown();
                }
                break;
            case State.move:
                if (Input.GetMouseButton(0))
                {
                    transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
                }
                if (Input.GetMouseButtonUp(0))
                {
                    objHit = HitAtPointer(maskTarget);
                    if (objHit != null)
                    {
                        TouchUpOnHit();
                    }
                    else
                    {
                        TouchUp();
                        transform.position = originPos;
                        Idle();
                    }
                }
                break;
        }
    }

    GameObject HitAtPointer(LayerMask layers)
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 1, layers);
        return hit ? hit.collider.gameObject : null;
    }

    public virtual void Idle()
    {
        state = State.idle;
    }

    public virtual void TouchDown()
    {
        state = State.move;
    }

    public virtual void TouchUp()
    {
    }

    public virtual void TouchUpOnHit()
    {
    }

    public virtual void UpdateIdle()
    {
    }
}
