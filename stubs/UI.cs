// Stand-in for uGUI (Text, Button), TextMeshPro, the EventSystem and the Input System's
// MultiplayerEventSystem: plain holders of what they would show; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        string _text = "";
        public Color color = new Color(1f, 1f, 1f);

        /// <summary>
        /// As in Unity, a new text on a destroyed Text throws.
        /// </summary>
        public string text
        {
            get => _text;
            set
            {
                if (destroyed && value != _text) throw new NullReferenceException("The Text has been destroyed but you are still trying to access it.");
                _text = value;
            }
        }
    }

    public class Button : Behaviour
    {
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action listener) => listeners.Add(listener);

            /// <summary>
            /// A click.
            /// </summary>
            public void Invoke() => listeners.ForEach(listener => listener());
        }
    }
}

namespace TMPro
{
    public class TextMeshPro : UnityEngine.Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; set; }
    }
}

namespace UnityEngine.InputSystem.UI
{
    public class MultiplayerEventSystem : EventSystem
    {
    }
}
