/*
 * Experience display with a level text, a progress bar and an amount label. It also shows queued
 * messages through a fixed pool of message elements. Show only enqueues a message. Update releases
 * at most one message per frame, and only when 0.2 s of real time has passed since the last one
 * and the front pool element is free. The released element is then moved to the back of the pool.
 */
using System.Collections.Generic;
using Acme.Gui.Abstractions;
using UnityEngine;
using Other;
using Survival.Components;

namespace Survival.Views.Panels {

    public class ExpiriencePanel : AbstractPanel {

        [SerializeField] private UISlider _bar;
        [SerializeField] private UILabel _level;

        [SerializeField] private UIGrid _grid;
        [SerializeField] private UILabel _expirienceAmount;

        private float _last;
        
        [SerializeField] private List<ExpirienceMessage> _messages;
        
        private readonly Queue<string> _queue = new Queue<string>();

        private void Start() {
            // Seeding the timer at start makes the first message wait 0.2 s.
            _last = Time.realtimeSinceStartup;
        }

        public void SetLevel(int level) {
            _level.text = level.ToString();
        }

        public void SetProgress(float progress) {
            // Only the top is clamped: 1.3 becomes 1, while values below zero pass through.
            _bar.value = Mathf.Min(progress, 1f);
        }

        public void SetExpirience(string expirience) {
            _expirienceAmount.text = expirience;
        }

        public void Show(string message) {
            _queue.Enqueue(message);
        }

        private void Update() {
            // Real time since startup is used, so the spacing holds even when the time scale is
            // zero.
            if (_queue.Count > 0 && Time.realtimeSinceStartup - _last > 0.2f && _messages[0].IsFree) {
                var element = _messages[0];
                element.transform.localPosition = new Vector3(0f, 100f, 0f);
                _messages.RemoveAt(0);                                
                _messages.Add(element);
                
                var message = _queue.Dequeue();
                element.Show(message);
                
                _last = Time.realtimeSinceStartup;
                
                _grid.Reposition();
            }
        }
    }
}
