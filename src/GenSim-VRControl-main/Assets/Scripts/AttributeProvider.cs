/*
 * Attaches one KitchenObject, possibly a door subclass, to a GameObject.
 */
using UnityEngine;

public class AttributeProvider : MonoBehaviour
{
    public KitchenObject attributes;
}
