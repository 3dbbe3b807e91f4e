/*
 * Paired teleport mine. The mines are siblings under one parent, and indices 0-1, 2-3 and so on
 * form pairs. When the astronaut enters one, the astronaut and its pointer move to the partner's
 * position and both mines are destroyed. An antiTrap astronaut with an active shield loses the
 * shield instead, and no teleport happens.
 */
using System.Collections.Generic;
using UnityEngine;

public class teleport_mine : MonoBehaviour
{

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("astronaut"))
        {
            var script = collision.gameObject.GetComponent<AstronautController>();
            if (script != null && script.astronaut == astronautType.antiTrap && script.shieldIsActive == true)
            {
                script.shieldIsActive = false;
                script.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
                script.InitCoroutine();
            }
            else if (script != null && script.shieldIsActive == false && script.canTeleport == true)
            {
                Teleport(script);
            }
        }
    }

    public void Teleport(AstronautController _script)
    {
        // Every sibling is collected in order, so list indices match GetSiblingIndex.
        List<GameObject> myList = new List<GameObject>();
        int index;

        
        foreach (Transform childObject in gameObject.transform.parent)
        {
            myList.Add(childObject.gameObject);
        }
        
        index = this.gameObject.transform.GetSiblingIndex();

        // An even index pairs with the next sibling and an odd index with the previous one: index
        // 4 pairs with 5, and 5 with 4.
        if (index % 2 == 0 && _script.canTeleport == true) //if this is par
        {
            // character_forward is parented to the astronaut so it moves with it, then detached so
            // it keeps its new world position.
            _script.gameObject.GetComponent<PlayerController>().character_forward.transform.SetParent(_script.transform);
            // The partner's position is read before Destroy, which removes the objects only at the
            // end of the frame.
            Vector3 paresPosition = myList[index + 1].transform.position;
            Debug.Log(paresPosition);
            Destroy(myList[index + 1]);
            Destroy(myList[index]);
            _script.canTeleport = true; 
            _script.transform.position = paresPosition;
            _script.gameObject.GetComponent<PlayerController>().pointer.transform.position = paresPosition;
            _script.gameObject.GetComponent<PlayerController>().character_forward.transform.parent = null;

        }
        else if (index % 2 != 0 && _script.canTeleport == true) //if this is impar
        {
            _script.gameObject.GetComponent<PlayerController>().character_forward.transform.SetParent(_script.transform);
            Vector3 imparPosition = myList[index - 1].transform.position;
            Debug.Log(imparPosition);
            Destroy(myList[index - 1]);
            Destroy(myList[index]);
            _script.canTeleport = true;
            _script.transform.position = imparPosition;
            _script.gameObject.GetComponent<PlayerController>().pointer.transform.position = imparPosition;
            _script.gameObject.GetComponent<PlayerController>().character_forward.transform.parent = null;
        }

    }
}
