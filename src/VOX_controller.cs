using UnityEngine;

// Asset básico de un VOX
public class VOX_controller : MonoBehaviour
{
    public GameManager manager;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("astronaut"))
        {
            // Subtracting 1 to 5 seconds from the round timer gives the astronaut extra time,
            // because the round runs until _timer reaches roundTime.
            this.gameObject.SetActive(false);
            manager._timer -= Random.Range(1.0f, 5.0f);
        }

        if (collision.gameObject.CompareTag("alien") && collision.gameObject.GetComponent<AlienController>().hasMine == false)
        {
            collision.gameObject.GetComponent<AlienController>().hasMine = true;
            // The integer Range excludes its maximum, so mineSelected is 0, 1 or 2. An alien that
            // already holds a mine is ignored.
            collision.gameObject.GetComponent<AlienController>().mineSelected = Random.Range(0, 3);
            Destroy(this.gameObject);
        }
    }
}
