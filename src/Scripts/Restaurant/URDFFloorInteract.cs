using System.Collections.Generic;
using UnityEngine;
using System;
using Oculus.Interaction;

public class URDFFloorInteract : MonoBehaviour
{
  // Called in editor, should be an object 
  // that supports the IPointable interface
  [SerializeField, Interface(typeof(IPointable))]
  public MonoBehaviour _pointable;

  private IPointable Pointable;

  protected bool _started = false; // used to keep track of whether Start() has already executed, allowing OnEnable() and OnDisable() to take action
  HashSet<int> _pointers;

  /* Lifecycle methods for monobehaviour event handlers */
  protected virtual void Awake()
  {
    Pointable = _pointable as IPointable;
  }

  /// <summary>
  /// Called on before first frame update
  /// </summary>
  protected virtual void Start()
  {
    this.BeginStart(ref _started);
    _pointers = new HashSet<int>();
    this.EndStart(ref _started);
  }

  /// <summary>
  /// Detect registered pointer event and update state.
  /// </summary>
  protected virtual void OnEnable()
  {
    // The null check leaves the component idle when no pointable is assigned.
    if (_started && Pointable != null)
    {
      Pointable.WhenPointerEventRaised += HandlePointerEventRaised;
    }
  }

  /// <summary>
  /// Unregister events related to handling registered pointer event.
  /// </summary>
  protected virtual void OnDisable()
  {
    if (_started && Pointable != null)
    {
      Pointable.WhenPointerEventRaised -= HandlePointerEventRaised;
    }
  }

  private void HandlePointerEventRaised(PointerEvent evt)
  {
    switch (evt.Type)
    {
      case PointerEventType.Select:
        // Select events must carry a RayInteractor in Data, or the cast throws.
        RayInteractor interactor = (RayInteractor)evt.Data;
        RayInteractable ThisInteractable = gameObject.GetComponent<RayInteractable>();
        // This object's RayInteractable is switched off, so it receives no more ray input after
        // one selection.
        ThisInteractable.enabled = false;
        // GameObject.Find only finds active objects, and AffordanceMenu must be a direct child of
        // AffordanceMenuHolder.
        GameObject AffordanceMenuHolder = GameObject.Find("AffordanceMenuHolder");
        GameObject affordanceMenuObject = AffordanceMenuHolder.transform.Find("AffordanceMenu").gameObject;
        AffordanceMenu menu = affordanceMenuObject.GetComponent<AffordanceMenu>();
        menu.destroyMenu();

        break;
    }
  }
}
