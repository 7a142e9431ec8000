/*
 * Enables or disables all listed RayInteractors together; with an empty list both calls do
 * nothing.
 */
using System.Collections.Generic;
using Oculus.Interaction;
using UnityEngine;

// Turns the controllers' rays on and off (object "RayCastManager")
public class RayCastManager : MonoBehaviour
{
    public List<RayInteractor> rayInteractors;

    public void ActivateRayCast()
    {
        foreach (RayInteractor ray in rayInteractors)
        {
            ray.enabled = true;
        }
    }

    public void DeactivateRayCast()
    {
        foreach (RayInteractor ray in rayInteractors)
        {
            ray.enabled = false;
        }
    }
}
