/*
 * Turns an emission glow on or off across every material of the assigned renderers. Awake gathers
 * those materials once, and ToggleHighlight then either enables the emission keyword with the
 * serialized color or disables it again.
 */
using System.Collections.Generic;
using UnityEngine;

public class RobotHighlighter : MonoBehaviour
{
    [SerializeField]
    private Color color = Color.white;
    [SerializeField]
    private List<Renderer> renderers;

    private List<Material> materials;

   private void Awake()
    {
        materials = new List<Material>();
        foreach (var renderer in renderers)
        {
            // Renderer.materials returns instances owned by that renderer, so the glow changes
            // only these objects and not other users of the shared material.
            materials.AddRange(new List<Material>(renderer.materials));
        }
    }

    public void ToggleHighlight(bool val)
    {
        if(val)
        {
            foreach(var mat in materials)
            {
                mat.EnableKeyword("_EMISSION");
                mat.SetColor("_EmissionColor", this.color);

            }
        }
        else
        {
            foreach (var mat in materials)
            {
                mat.DisableKeyword("_EMISSION");
            }
        }
    }
}
