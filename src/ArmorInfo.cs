/*
 * Exposes one public Armor field for other components to read and set.
 */
using UnityEngine;

public class ArmorInfo : MonoBehaviour
{
    public Armor currentArmor;
}
