/*
 * Decoy mine that only removes itself when the astronaut touches it.
 */
using UnityEngine;

public class fake_mine : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("astronaut"))
        {
            Destroy(this.gameObject);
        }
    }
}
