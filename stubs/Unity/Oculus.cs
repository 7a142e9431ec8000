// Stand-in of Meta's Interaction SDK (namespaces Oculus.Interaction and Oculus.Interaction.Surfaces): only the
// members the kitchen scripts call. Not the real SDK: nothing is ray-cast; the host aims a RayInteractor.
//
// The host's calls (what the headset's controller ray would do):
//   RayInteractor ray = someObject.AddComponent<RayInteractor>();   // a controller ray; RayCastManager turns it on/off
//   ray.PointAt(interactable);   // the ray moves onto it: Hover (leaving the previous one: Unselect if held, Unhover)
//   ray.Select();                // trigger pressed: Select on what the ray points at
//   ray.Unselect();              // trigger released: Unselect
//   ray.PointAt(null);           // the ray points at nothing: Unselect if held, Unhover
//   ray.Click(interactable);     // PointAt, Select, Unselect in one go
// Each answers false when nothing happened: a disabled ray (or one on an inactive object) does not point, and a
// disabled RayInteractable (or one on an inactive object) cannot be pointed at and raises nothing; disabling one the
// ray points at drops it silently. A RayInteractable raises WhenStateChanged (Normal, Hover, Select) and then
// WhenPointerEventRaised (Hover, Select) on the way in, and the pointer event then the state change (Unselect,
// Unhover) on the way out; PointerEvent.Data is the RayInteractor. Exceptions of listeners are logged as Unity does.
using System;
using System.Collections.Generic;
using UnityEngine;
using Oculus.Interaction.Surfaces;

namespace Oculus.Interaction
{
    /// <summary>Marks a MonoBehaviour field that must implement the given interface (inspector check only).</summary>
    public class InterfaceAttribute : PropertyAttribute
    {
        public InterfaceAttribute(Type type, params Type[] types) { }
    }

    public static class MonoBehaviourStartExtensions
    {
        // The SDK's Start pattern: Start disables the behaviour, then sets started and re-enables it, so OnEnable
        // runs once more with started true and subscribes (OnEnable before Start does nothing).
        public static void BeginStart(this MonoBehaviour monoBehaviour, ref bool started, Action baseStart = null)
        {
            if (!started)
            {
                monoBehaviour.enabled = false;
                started = true;
                baseStart?.Invoke();
                started = false;
            }
            else
            {
                baseStart?.Invoke();
            }
        }

        public static void EndStart(this MonoBehaviour monoBehaviour, ref bool started)
        {
            if (!started)
            {
                started = true;
                monoBehaviour.enabled = true;
            }
        }
    }

    public enum PointerEventType { Hover, Unhover, Select, Unselect }

    public struct PointerEvent
    {
        public int Identifier { get; }
        public PointerEventType Type { get; }
        public object Data { get; }

        public PointerEvent(int identifier, PointerEventType type, object data = null)
        {
            Identifier = identifier;
            Type = type;
            Data = data;
        }
    }

    public interface IPointable
    {
        event Action<PointerEvent> WhenPointerEventRaised;
    }

    public enum InteractableState { Normal, Hover, Select }

    public struct InteractableStateChangeArgs
    {
        public InteractableState PreviousState { get; }
        public InteractableState NewState { get; }

        public InteractableStateChangeArgs(InteractableState previousState, InteractableState newState)
        {
            PreviousState = previousState;
            NewState = newState;
        }
    }

    public interface IInteractableView
    {
        InteractableState State { get; }
        event Action<InteractableStateChangeArgs> WhenStateChanged;
    }

    public class RayInteractable : MonoBehaviour, IPointable, IInteractableView
    {
        [SerializeField, Interface(typeof(ISurface))]
        public MonoBehaviour _surface;
        public ISurface Surface { get; set; }

        readonly List<RayInteractor> hovering = new List<RayInteractor>();
        readonly List<RayInteractor> selecting = new List<RayInteractor>();

        public InteractableState State { get; private set; } = InteractableState.Normal;
        public event Action<PointerEvent> WhenPointerEventRaised;
        public event Action<InteractableStateChangeArgs> WhenStateChanged;

        internal bool Add(RayInteractor ray, bool select)
        {
            if (!isActiveAndEnabled) return false;
            List<RayInteractor> list = select ? selecting : hovering;
            if (list.Contains(ray)) return false;
            list.Add(ray);
            UpdateState();
            Raise(new PointerEvent(ray.Identifier, select ? PointerEventType.Select : PointerEventType.Hover, ray));
            return true;
        }

        internal bool Remove(RayInteractor ray, bool select)
        {
            List<RayInteractor> list = select ? selecting : hovering;
            if (!list.Contains(ray)) return false;
            if (!isActiveAndEnabled)
            {
                list.Remove(ray);
                return false;
            }
            Raise(new PointerEvent(ray.Identifier, select ? PointerEventType.Unselect : PointerEventType.Unhover, ray));
            list.Remove(ray);
            UpdateState();
            return true;
        }

        void UpdateState()
        {
            InteractableState next = selecting.Count > 0 ? InteractableState.Select : hovering.Count > 0 ? InteractableState.Hover : InteractableState.Normal;
            if (next == State) return;
            var args = new InteractableStateChangeArgs(State, next);
            State = next;
            if (!isActiveAndEnabled) return;
            try
            {
                WhenStateChanged?.Invoke(args);
            }
            catch (Exception e)
            {
                PlayerLoop.Report(e);
            }
        }

        void Raise(PointerEvent evt)
        {
            if (!isActiveAndEnabled) return;
            try
            {
                WhenPointerEventRaised?.Invoke(evt);
            }
            catch (Exception e)
            {
                PlayerLoop.Report(e);
            }
        }

        // Disabled (or its object deactivated or destroyed): the rays drop it and it raises nothing.
        protected virtual void OnDisable()
        {
            foreach (RayInteractor ray in hovering.ToArray()) ray.Drop(this);
            hovering.Clear();
            selecting.Clear();
            State = InteractableState.Normal;
        }
    }

    /// <summary>A controller ray, aimed by the host (see the top of this file). Turned off by disabling it or its object.</summary>
    public class RayInteractor : MonoBehaviour
    {
        /// <summary>What the ray points at (hovers), or null.</summary>
        public RayInteractable Interactable { get; private set; }
        public bool IsSelecting { get; private set; }
        public int Identifier { get { return GetInstanceID(); } }

        /// <summary>Host: the ray moves onto target (null: onto nothing). False when the ray is off or target cannot be pointed at.</summary>
        public bool PointAt(RayInteractable target)
        {
            if (target == Interactable && target != null) return isActiveAndEnabled;
            Leave();
            if (target == null || !isActiveAndEnabled) return false;
            Interactable = target;
            if (target.Add(this, false)) return true;
            Interactable = null;
            return false;
        }

        /// <summary>Host: trigger pressed; selects what the ray points at. False when it points at nothing.</summary>
        public bool Select()
        {
            RayInteractable target = Interactable;
            if (target == null || IsSelecting || !isActiveAndEnabled) return false;
            IsSelecting = true;
            if (target.Add(this, true)) return true;
            IsSelecting = false;
            return false;
        }

        /// <summary>Host: trigger released.</summary>
        public bool Unselect()
        {
            RayInteractable target = Interactable;
            if (!IsSelecting) return false;
            IsSelecting = false;
            return target != null && target.Remove(this, true);
        }

        /// <summary>Host: point at target, press and release the trigger.</summary>
        public bool Click(RayInteractable target)
        {
            if (!PointAt(target)) return false;
            bool selected = Select();
            Unselect();
            return selected;
        }

        void Leave()
        {
            RayInteractable previous = Interactable;
            Unselect();
            Interactable = null;
            if (previous != null) previous.Remove(this, false);
        }

        internal void Drop(RayInteractable target)
        {
            if (Interactable != target) return;
            Interactable = null;
            IsSelecting = false;
        }

        // A ray turned off lets go of what it points at.
        protected virtual void OnDisable() { Leave(); }
    }
}

namespace Oculus.Interaction.Surfaces
{
    public interface ISurface { }

    public class ColliderSurface : MonoBehaviour, ISurface
    {
        [SerializeField]
        public Collider _collider;
    }
}
