/*
 * Holds a per-weapon damage value that other scripts read.
 */
using UnityEngine;

public class Weapon : MonoBehaviour {

    public int damagePower;
}
