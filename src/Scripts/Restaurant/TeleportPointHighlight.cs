using UnityEngine;

public class TeleportPointHighlight : MonoBehaviour
{
  private Material uiMaterial; // Material of the teleport point
  private Vector3 originalScale; // Original scale of the teleport point

  // Transparency levels for active and inactive states
  private float activeTransparency = 1.0f;
  private float inactiveTransparency = 0.2f;

  // Start is called before the first frame update
  void Start()
  {
    // Retrieve the Renderer component attached to the same GameObject
    Renderer rend = GetComponent<Renderer>();
    if (rend != null)
    {
      // Renderer.material gives this object its own material instance, so alpha changes here do
      // not affect other points that share the asset.
      uiMaterial = rend.material;
      Debug.Log("UI Material found: " + uiMaterial.name);
    }
    else
    {
      Debug.LogWarning("Renderer component not found.");
    }

    // Save the original size of the teleport point
    originalScale = transform.localScale;

    // Apply inactive state appearance at the start
    SetInactive();
  }

  // Modify the transparency of the material to indicate active state
  public void SetActive()
  {
    SetTransparency(activeTransparency);
    transform.localScale = originalScale; // Reset to original size
  }

  // Modify the transparency of the material to indicate inactive state
  public void SetInactive()
  {
    SetTransparency(inactiveTransparency);
    // The scale is always derived from the one saved in Start, so repeated calls never compound.
    // For example, a scale of 1 becomes 0.6.
    transform.localScale = originalScale * 0.6f; // Shrink to 60% of original size
  }

  // Make the teleport point disappear (transparency = 0)
  public void SetInvisible()
  {
    // Only alpha changes here; the scale stays as the last SetActive or SetInactive left it.
    SetTransparency(0.0f);
  }

  // Helper method to set the alpha channel of the material color
  private void SetTransparency(float alpha)
  {
    // Without a Renderer the alpha is never touched, but the scale changes still apply.
    if (uiMaterial != null)
    {
      Color color = uiMaterial.color;
      color.a = alpha;
      uiMaterial.color = color;
      Debug.Log("Transparency set to: " + alpha);
    }
  }
}
