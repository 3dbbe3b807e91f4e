using UnityEngine;

/// <summary>
/// Cast to int as array index: Alien 0, Astronaut 1.
/// </summary>
public enum playerType
{
    Alien,
    Astronaut
}
