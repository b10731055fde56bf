using UnityEngine;

public class Billboard : MonoBehaviour
{
    private Camera _mainCamera;

    // Start is called before the first frame update
    void Start()
    {
        // Cached once, so the object keeps facing the camera that was main at start.
        _mainCamera = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        transform.LookAt(_mainCamera.transform);
    }
}
