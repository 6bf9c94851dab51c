/*
 * Queues console notices and plays them through a fixed pool of display elements. Show merges a
 * notice into a pending list keyed by icon and restarts a coroutine. Each frame, that coroutine
 * checks whether the front pool element is free. If it is, the coroutine moves that element to the
 * back of the pool and shows the oldest pending notice, formatted with the label set by SetLable.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Acme.Gui.Abstractions;
using Survival.Components;
using UnityEngine;

namespace Survival.Views {

    public class ConsoleView : AbstractPanel {

        [SerializeField] private UIGrid _grid;
        [SerializeField] private List<ConsoleElementComponent> _elements;
        private readonly List<Element> _list = new List<Element>();
        private Coroutine _routine;
        
        private string _lable;
        
        public void SetLable(string lable) {
            _lable = lable;
        }
        
        public void Show(string icon, string message, int count) {
            // Matching by icon keeps at most one pending entry per icon, so SingleOrDefault finds
            // one or none. An entry still waiting just has its count raised: 2 wood and then 3
            // wood shows one line with 5.
            var el = _list.SingleOrDefault(f => f.Icon == icon);

            if (el != null) {
                el.Count += count;
            }
            else {
                _list.Add(new Element() {Icon = icon, Message = message, Count = count});
            }

            if (_routine != null) {
                StopCoroutine(_routine);
            }
            
            // All state lives in the pending list, so stopping and restarting the coroutine loses
            // nothing.
            _routine = StartCoroutine(ShowElements());
        }

        private IEnumerator ShowElements() {
            while (_list.Count > 0) {
                yield return null;

                if (_elements[0].IsFree) {
                    var element = _elements[0];
                    element.transform.localPosition = new Vector3(0f, 200f, 0);
                    _elements.RemoveAt(0);
                    _elements.Add(element);
                    
                    var el = _list[0];
                    // _lable is a format string with {0} for the message and {1} for the count.
                    element.Show(el.Icon, string.Format(_lable, el.Message, el.Count));
                    _list.RemoveAt(0);
                    _grid.Reposition();
                }
            }
            
            _routine = null;
        }

        private class Element {
            public string Icon;
            public string Message;
            public int Count;
        }
    }
}
