/*
 * Public lists of mesh colliders and mesh renderers; this class adds no logic.
 */
using System.Collections.Generic;
using UnityEngine;

public class ComponentCollector : MonoBehaviour
{
    public List<MeshCollider> colliderCollection = new List<MeshCollider>();
    public List<MeshRenderer> rendererCollection = new List<MeshRenderer>();

}
