// Stand-in for Unity's UI package (UnityEngine.UI): the widgets' state, with nothing drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI {
    public class Text : Component {
        public string text = string.Empty;
        public Color color = Color.white;
    }

    public class Image : Component {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Button : Component {
        public class ButtonClickedEvent {
            readonly List<Action> listeners = new List<Action> ();

            public void AddListener (Action call) { listeners.Add (call); }

            public void Invoke () {
                foreach (Action call in listeners.ToArray ()) call ();
            }
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent ();
    }

    public class Toggle : Component {
        /// <summary>
        /// Setting isOn here only stores it, unlike Unity's Toggle, which also raises
        /// onValueChanged.
        /// </summary>
        public bool isOn;
    }

    public class InputField : Component {
        public string text = string.Empty;
    }
}
