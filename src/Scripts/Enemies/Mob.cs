/*
 * Base class for the enemy scripts, carrying a mobId string.
 */
using UnityEngine;

public class Mob : MonoBehaviour
{
    public string mobId;
}
