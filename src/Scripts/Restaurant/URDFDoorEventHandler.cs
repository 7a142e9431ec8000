/*
 * Connects an Oculus Interaction interactable view to the URDFDoorGrabHandler on the same
 * GameObject. Awake casts the serialized reference to the interface, Start sets the started flag
 * and caches the grab handler, and OnEnable and OnDisable add or remove the state-change listener
 * only once that flag is set. A move from Hover into Select turns grabbing on, and a move from
 * Select back to Hover turns it off. While grabbing is on, the grab handler sends the door's joint
 * angle every frame.
 */
using UnityEngine;
using UnityEngine.Events;
using Oculus.Interaction;

public class URDFDoorEventHandler : MonoBehaviour
{
  [SerializeField, Interface(typeof(IInteractableView))]
  public MonoBehaviour _interactableView;

  private IInteractableView InteractableView; // Interface to handle interactable events

  // Public unity events
  private UnityEvent _whenHover;
  private UnityEvent _whenUnhover;
  private UnityEvent _whenSelect;
  private UnityEvent _whenUnselect;

  public UnityEvent WhenHover => _whenHover;
  public UnityEvent WhenUnhover => _whenUnhover;
  public UnityEvent WhenSelect => _whenSelect;
  public UnityEvent WhenUnselect => _whenUnselect;

  protected bool _started = false; // used to keep track of whether Start() has already executed, allowing OnEnable() and OnDisable() to take action

  private URDFDoorGrabHandler dgh = null;

  protected virtual void Awake()
  {
    InteractableView = _interactableView as IInteractableView;
  }

  protected virtual void Start()
  {
    // The _started flag set by this pair is what gates subscribing and unsubscribing in OnEnable
    // and OnDisable.
    this.BeginStart(ref _started);
    this.EndStart(ref _started);

    // HandleStateChanged calls dgh without a null check, so a URDFDoorGrabHandler must sit on this
    // same GameObject.
    dgh = gameObject.GetComponent<URDFDoorGrabHandler>();
  }

  protected virtual void OnEnable()
  {
    if (_started)
    {
      InteractableView.WhenStateChanged += HandleStateChanged;
    }
  }

  protected virtual void OnDisable()
  {
    if (_started)
    {
      InteractableView.WhenStateChanged -= HandleStateChanged;
      InteractableView.WhenStateChanged -= HandleStateChanged;
    }
  }

  private void HandleStateChanged(InteractableStateChangeArgs args)
  {
    switch (args.NewState)
    {
      //DESELECT
      case InteractableState.Hover:
        // Only Select to Hover ends the grab; reaching Hover from any other state leaves the grab
        // flag untouched.
        if (args.PreviousState == InteractableState.Select)
        {
          dgh.toggleGrab(false);
        }
        break;

      case InteractableState.Select:
        // Grabbing starts only when Select follows Hover; any other route into Select is ignored.
        if (args.PreviousState == InteractableState.Hover)
        {
          dgh.toggleGrab(true);
        }
        break;
    }
  }

  public void InjectAllInteractableUnityEventWrapper(IInteractableView interactableView)
  {
    InjectInteractableView(interactableView);
  }

  public void InjectInteractableView(IInteractableView interactableView)
  {
    // Both fields are set so that the serialized reference and the interface field point to the
    // same view.
    _interactableView = interactableView as MonoBehaviour;
    InteractableView = interactableView;
  }
}
