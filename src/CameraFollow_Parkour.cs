using UnityEngine;

/// <summary>
/// Keeps the camera with the running player, at the distance it had when the run started.
/// </summary>
public class CameraFollow_Parkour : MonoBehaviour
{
    private float offsetX;

    void Start()
    {
        offsetX = transform.position.x - Manager_Parkour.Instance().playerObj.transform.position.x;
    }

    void LateUpdate()
    {
        GameObject player = Manager_Parkour.Instance().playerObj;
        if (player != null)
        {
            transform.position = new Vector3(player.transform.position.x + offsetX, transform.position.y, transform.position.z);
        }
    }
}
