/*
 * Listens for pointer events from an Interaction SDK pointable assigned in the inspector, picks
 * out select events and casts their data to a RayInteractor. Awake casts the serialized component
 * to IPointable and Start marks the component as started. OnEnable subscribes only after that
 * start, matching the unsubscribe in OnDisable.
 */
using System.Collections.Generic;
using UnityEngine;
using Oculus.Interaction;

public class FloorInteract : MonoBehaviour
{
    [SerializeField, Interface(typeof(IPointable))]
    public MonoBehaviour _pointable;
    private IPointable Pointable;
    protected bool _started = false;

    private HashSet<int> _pointers;

    protected virtual void Awake()
    {
        Pointable = _pointable as IPointable;

    }

    protected virtual void Start()
    {
        this.BeginStart(ref _started);
        _pointers = new HashSet<int>();
        this.EndStart(ref _started);
    }

    protected virtual void OnEnable()
    {
        // Unity calls OnEnable before Start, so on the first enable _started is false and nothing
        // subscribes here.
        if (_started)
        {
            Pointable.WhenPointerEventRaised += HandlePointerEventRaised;
        }
    }

    protected virtual void OnDisable()
    {
        if (_started)
        {
            Pointable.WhenPointerEventRaised -= HandlePointerEventRaised;
        }
    }

    private void HandlePointerEventRaised(PointerEvent evt)
    {
        if(evt.Type == PointerEventType.Select)
        {
            var rayInteractor = (RayInteractor)evt.Data;
        }
        
            
    }
}
