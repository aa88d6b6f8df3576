// Stand-in for Unity's UI controls: Selectable, Button, Toggle, ToggleGroup, Slider (engine stand-in).
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour { }

    /// <summary>A tap is onClick.Invoke().</summary>
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] internal ToggleGroup m_Group;
        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        /// <summary>Like Unity's: a group that may not be all off keeps this on; turning on turns the group's others off.</summary>
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (m_Group != null && (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff)))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(m_IsOn);
            }
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] bool m_AllowSwitchOff;
        public bool allowSwitchOff { get => m_AllowSwitchOff; set => m_AllowSwitchOff = value; }

        /// <summary>The toggles in this group's hierarchy whose group is this.</summary>
        Toggle[] Toggles()
        {
            var root = transform;
            while (root.parent != null) root = root.parent;
            return root.gameObject.GetComponentsInChildren<Toggle>(true).Where(t => t.m_Group == this).ToArray();
        }

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (var t in Toggles()) if (t != toggle) t.isOn = false;
        }
        internal bool AnyTogglesOn() => Toggles().Any(t => t.isOn);

        public void SetAllTogglesOff()
        {
            bool old = m_AllowSwitchOff;
            m_AllowSwitchOff = true;
            try { foreach (var t in Toggles()) t.isOn = false; }
            finally { m_AllowSwitchOff = old; }
        }
    }

    public class Slider : Selectable
    {
        [SerializeField] protected float m_Value;
        public float value { get => m_Value; set => m_Value = Mathf.Clamp01(value); }
    }
}
