/*
 * Turns this object's yaw toward the main camera's yaw each physics step and locks the cursor on
 * start. With turnSpeed 100 and a 0.02 s fixed step the Slerp factor is 2, clamped to 1, so the
 * turn completes every step.
 */
using UnityEngine;

public class AimController : MonoBehaviour
{
    public float turnSpeed = 100f;
    private Camera mainCamera;
    private PlayerController playerController;

    private void Start()
    {
        GameObject player = GameObject.Find("Player");
        playerController = player.GetComponent<PlayerController>();
        mainCamera = Camera.main;
        Cursor.lockState = CursorLockMode.Locked;
    }

    private void FixedUpdate()
    {
        float turnValue = mainCamera.transform.rotation.eulerAngles.y;
        transform.rotation = Quaternion.Slerp(transform.rotation,
            Quaternion.Euler(0f, turnValue, 0f),
            turnSpeed * Time.fixedDeltaTime);
    }
}
