/*
 * Stores one integer price on a tower object and has no behaviour of its own.
 */
using UnityEngine;

public class TowerCost : MonoBehaviour
{
    public int Cost;
}
