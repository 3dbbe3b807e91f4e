/*
 * Moves a character one grid step at a time toward a free-standing pointer. Each frame with
 * canMove set, SetSpeed picks the speed and Movement walks the body toward the pointer. Only once
 * the body arrives does the pointer advance by axisX or axisY, unless impassable terrain lies
 * there. Horizontal input wins over vertical, and animator integers keep a step in one axis from
 * starting while the other is animating.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
	public playerType player;
	public Transform pointer, character_forward;
	public float speed;
	public bool canMove;
	[SerializeField] public LayerMask impassable_Terrain;
	[SerializeField] public Animator anim;

    #region Input Dir Vars
    [Header("Input Dir")]
    public float axisX;
	public float axisY;
	public int lastDir;
    #endregion

    // Start is called before the first frame update
    void Start()
	{
		// Detached so the pointer and facing marker don't move with the body that chases them.
		pointer.parent = null;
		character_forward.parent = null;
	}

	// Update is called once per frame
	void Update()
	{
		if (canMove)
		{
            SetSpeed();
            Movement();
		}
	}

	void Movement()
	{
		transform.position = Vector3.MoveTowards(transform.position, pointer.position, Time.deltaTime * speed);

		// Within 0.05 units counts as arrived; the next step is chosen only then.
		if (Vector3.Distance(transform.position, pointer.position) <= .05f)
		{
            FlipCharacter(axisX,axisY);
            if (axisX != 0 && anim.GetInteger("VerticalWalk") == 0)
			{
				// The facing marker is set before the wall check, so the character turns even when
				// blocked.
				GetCharacterDirectionX(axisX);
				if (!Physics2D.OverlapCircle(pointer.position + new Vector3(axisX, 0, 0), .02f, impassable_Terrain))
				{
					pointer.position += new Vector3(axisX, 0.0f, 0.0f);
					GetCharacterDirectionX(axisX);
				}
			}
			else if (axisY != 0 && anim.GetInteger("LateralWalk") == 0)
			{
				GetCharacterDirectionY(axisY);
				if (!Physics2D.OverlapCircle(pointer.position + new Vector3(0, axisY, 0), .02f, impassable_Terrain))
				{
					pointer.position += new Vector3(0.0f, axisY, 0.0f);
					GetCharacterDirectionY(axisY);
				}
			}

			// Example: with axisX 1, axisY 0 and both walk values 0, LateralWalk becomes 1, so the
			// second block is skipped. Casting truncates, so an axis of 0.5 becomes 0.
			if (anim.GetInteger("VerticalWalk") == 0)
			{
				anim.SetInteger("LastDir", lastDir);
				anim.SetInteger("LateralWalk", (int)axisX);
			}


			if (anim.GetInteger("LateralWalk") == 0)
			{
				anim.SetInteger("LastDir", lastDir);
				anim.SetInteger("VerticalWalk", (int)axisY);
			}

		}
	}

    #region Character related Methods

    
	void FlipCharacter(float _value, float _value2)
	{
		// An axisX of -1 mirrors the first child and 1 restores it; any nonzero Y resets it to
		// unflipped.
		if (_value == -1)
		{
			transform.GetChild(0).transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
		}
		else if (_value == 1)
		{
			transform.GetChild(0).transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}

		if (_value2 != 0)
		{
			transform.GetChild(0).transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}
		
	}

	public void GetCharacterDirectionX(float _axisX)
	{
		//Get Alien direction X
		if (_axisX > 0)
		{
			character_forward.position = new Vector3(pointer.position.x + _axisX, pointer.position.y, 0.0f);
		} 
		if (_axisX < 0)
		{
			character_forward.position = new Vector3(pointer.position.x + _axisX , pointer.position.y, 0.0f);
		}
	}

	public void GetCharacterDirectionY(float _axisY)
	{
		//Get Alien direction Y
		if (_axisY > 0)
		{
			character_forward.position = new Vector3(pointer.position.x, pointer.position.y + _axisY , 0.0f);
		}
		if (_axisY < 0)
		{
			character_forward.position = new Vector3(pointer.position.x, pointer.position.y + _axisY, 0.0f);
		}
	}
    #endregion

   public void SetSpeed()
    {
        if(player == playerType.Astronaut)
        {
            // Faster astronauts match the alien's 8; others move at 4.
            speed = transform.GetComponent<AstronautController>().astronaut == astronautType.faster  ? 8.0f : 4.0f;
        }
        else if (player == playerType.Alien)
        {
            speed = 8.0f;
        }
    }
}
