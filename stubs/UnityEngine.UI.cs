// Stand-in for the part of Unity's UI package that src/ calls; not Unity. Nothing is drawn: a Text
// keeps its string, an Image its sprite, and a Button the call its scene hooked to its click.
using System;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = string.Empty;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        /// <summary>What the scene hooked to the click, with the argument the scene gave it.</summary>
        public Action<int> onClick = _ => { };
    }
}
