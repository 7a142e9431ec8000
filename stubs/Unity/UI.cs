// Stand-in of Unity's UI (UnityEngine.UI: Selectable, Button, Toggle, ToggleGroup, Text; UnityEngine.CanvasGroup),
// of TextMeshPro (TMPro.TextMeshProUGUI) and of the UnityEngine.UIElements and UnityEngine.XR namespaces, which the
// scripts name only in `using` lines. Components that keep what is set on them; nothing is drawn. Not the real engine.
// Serialized state is kept in public fields, so that Instantiate copies it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        // Unity's rule: interactable itself and every CanvasGroup above it.
        public bool IsInteractable()
        {
            if (!interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup g in t.gameObject.GetComponents<CanvasGroup>())
                {
                    if (g.enabled && !g.interactable) return false;
                }
            }
            return true;
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>Host call: the user clicks the button; an inactive or non-interactable button does nothing.</summary>
        public bool Click()
        {
            if (!isActiveAndEnabled || !IsInteractable()) return false;
            onClick.Invoke();
            return true;
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        public bool m_IsOn;
        public ToggleGroup m_Group;

        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value); }
        }

        public ToggleGroup group
        {
            get { return m_Group; }
            set { SetToggleGroup(value, true); }
        }

        /// <summary>Host call: the user clicks the toggle; it flips when active and interactable.</summary>
        public bool Click()
        {
            if (!isActiveAndEnabled || !IsInteractable()) return false;
            isOn = !isOn;
            return true;
        }

        void OnEnable() { SetToggleGroup(m_Group, false); }
        void OnDisable() { SetToggleGroup(null, false); }

        void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
        {
            if (m_Group != null) m_Group.toggles.Remove(this);
            if (setMemberValue) m_Group = newGroup;
            if (newGroup != null && isActiveAndEnabled)
            {
                if (!newGroup.toggles.Contains(this)) newGroup.toggles.Add(this);
                if (m_IsOn) newGroup.NotifyToggleOn(this);
            }
        }

        void Set(bool value)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (m_Group != null && m_Group.isActiveAndEnabled && isActiveAndEnabled)
            {
                // Turning on turns the group's others off; the last one on stays on unless the group allows none.
                if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this);
                }
            }
            onValueChanged.Invoke(m_IsOn);
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        // The enabled toggles of active objects whose group this is (they register themselves).
        internal readonly List<Toggle> toggles = new List<Toggle>();
        public bool allowSwitchOff;

        public bool AnyTogglesOn() { return toggles.Any(t => t.isOn); }
        public Toggle GetFirstActiveToggle() { return toggles.FirstOrDefault(t => t.isOn); }

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle other in toggles.ToList())
            {
                if (other != toggle) other.isOn = false;
            }
        }
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text = "";

        public void SetText(string sourceText) { text = sourceText; }
    }
}

namespace UnityEngine.UIElements
{
    internal static class NamespaceMarker { }
}

namespace UnityEngine.XR
{
    internal static class NamespaceMarker { }
}
