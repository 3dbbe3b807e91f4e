/*
 * Smoothly moves the camera so the followed player sits at the viewport centre. target picks index
 * 0 (alien) or 1 (astronaut), and GameManager changes it at each turn change.
 */
using UnityEngine;

public class camera_follow : MonoBehaviour
{

    public float dampTime = 0.15f;

    Vector3 velocity = Vector3.zero;
    public GameObject[] followTarget;
    public GameObject alien;
    public GameObject astronaut;

    public int target;
    float cameraZ;
    Camera camera;

    void Start()
    {
        followTarget = new GameObject[2];
        followTarget[0] = alien;
        followTarget[1] = astronaut;
        target = 0;
        cameraZ = transform.position.z;
        camera = GetComponent<Camera>();
    }


    void FixedUpdate()
    {
        if (followTarget[0] && followTarget[1])
        {
            // The offset between the target and the world point at the viewport centre is added to
            // the camera position. z stays at its starting value.
            Vector3 viewportOffset = followTarget[target].transform.position - camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, cameraZ));
            Vector3 destination = transform.position + viewportOffset;
            destination.z = cameraZ;
            transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
        }
    }

}
