/*
 * Holds a shop item's inspector data: identity, lock state, soft cost, car stat values, and a
 * health default of 3.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour
{
    public string itemName;
    public int id;

    public bool locked;
    public int softCost;
    public float engine;
    public float brake;
    public float steering;
    public float health = 3;
}
