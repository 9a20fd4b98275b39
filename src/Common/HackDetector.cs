using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Common
{
    /// <summary>
    /// Developer codes: a word typed on the keyboard, optionally followed by a number, then
    /// Return; and a sequence of menu pages visited in order.
    /// </summary>
    public class HackDetector : MonoBehaviour
    {
        public static HackDetector instance;

        /// <summary>
        /// The latest pages reported through hack() that run the hack-detected listeners.
        /// </summary>
        public int[] sequence;

        private readonly Dictionary<string, Action<int>> _wordHacks = new Dictionary<string, Action<int>>();
        private readonly List<Action> _listeners = new List<Action>();
        private readonly List<int> _pages = new List<int>();
        private string _typed = "";

        private void Awake()
        {
            instance = this;
        }

        public void addWordHack(string word, Action<int> action)
        {
            _wordHacks[word.ToUpper()] = action;
        }

        public void addHackDetectedListener(Action listener)
        {
            _listeners.Add(listener);
        }

        public void hack(int page)
        {
            _pages.Add(page);
            if (_pages.Count > sequence.Length)
                _pages.RemoveAt(0);

            if (_pages.SequenceEqual(sequence))
            {
                foreach (var listener in _listeners)
                    listener();
            }
        }

        /// <summary>
        /// Letters and digits typed since the last Return are kept; on Return a word the text
        /// ends with, before any trailing digits, gets those digits as its number, or -1.
        /// </summary>
        private void Update()
        {
            foreach (var c in Input.inputString)
            {
                if (char.IsLetterOrDigit(c))
                    _typed += char.ToUpper(c);
            }

            if (!Input.GetKeyDown(KeyCode.Return))
                return;

            var end = _typed.Length;
            while (end > 0 && char.IsDigit(_typed[end - 1]))
                end--;
            var number = end < _typed.Length ? int.Parse(_typed.Substring(end)) : -1;
            var text = _typed.Substring(0, end);
            _typed = "";

            foreach (var pair in _wordHacks)
            {
                if (text.EndsWith(pair.Key))
                {
                    pair.Value(number);
                    return;
                }
            }
        }
    }
}
