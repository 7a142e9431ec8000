/*
 * Makes physics ignore contacts between this object's collider and the collider on the object
 * named PlayerController, once at Start.
 */
using UnityEngine;

public class IgnoreCollision : MonoBehaviour
{
    void Start()
    {
        Collider playerGrabCollider = this.GetComponent<Collider>();

        // Each lookup logs an error and returns at the first missing piece, leaving collisions
        // untouched; GetComponent yields only one collider even when several are attached.
        if (playerGrabCollider == null)
        {
            Debug.LogError("Teleport Collider not found on the GameObject.");
            return;
        }

        GameObject playerController = GameObject.Find("PlayerController");

        if (playerController == null)
        {
            Debug.LogError("PlayerController GameObject not found.");
            return;
        }

        Collider playerControllerCapsule = playerController.GetComponent<Collider>();

        if (playerControllerCapsule == null)
        {
            Debug.LogError("Collider not found on PlayerController GameObject.");
            return;
        }

        Physics.IgnoreCollision(playerGrabCollider, playerControllerCapsule, true);

    }

    void Update()
    {

    }
}
