/*
 * Switches an emissive highlight on or off for the materials of the listed renderers; switching it
 * on also calls HighlightInformation on the NewUIManager and ActivateRayCast on the
 * RayCastManager, each found by object name.
 */
using System.Collections.Generic;
using UnityEngine;

public class AffordanceHighlighter : MonoBehaviour
{
    [SerializeField]
    public List<Renderer> renderers = new List<Renderer>();
    public Color color = new Color32(179, 150, 2, 255);

    private List<Material> materials;

    private void Awake()
    {
        materials = new List<Material>();
        // Materials are collected once in Awake, so renderers added to the list later are not
        // highlighted.
        foreach (var r in renderers)
        {
            materials.AddRange(new List<Material>(r.materials));
        }
    }

    public void ToggleHighlight(bool val)
    {
        if (val)
        {
            GameObject.Find("New Affordance UI Manager").GetComponent<NewUIManager>().HighlightInformation();
            GameObject.Find("RayCastManager").GetComponent<RayCastManager>().ActivateRayCast();

            foreach (var m in materials)
            {
                m.EnableKeyword("_EMISSION");
                m.SetColor("_EmissionColor", color);
            }
        }
        else
        {
            foreach (var m in materials)
            {
                m.DisableKeyword("_EMISSION");
            }
        }
    }
}
