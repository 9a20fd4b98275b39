/*
 * Pairs a cell's type char with its palette sprite, loaded via Resources.Load from Sprites/Editor.
 */
using UnityEngine;

namespace MapEditor
{
    public class Element
    {
        public char type;
        public Sprite sprite;

        public Element(char type, string spriteName)
        {
            this.type = type;
            sprite = Resources.Load<Sprite>("Sprites/Editor/" + spriteName);
        }
    }
}
