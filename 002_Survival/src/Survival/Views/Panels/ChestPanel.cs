/*
 * Chest window that shows a storage through a drag-capable container display and a row of video
 * buttons. Set binds the storage. Listen sets the header, wires click and drag callbacks for the
 * inventory and gives each video button its own index. Blink and Off pass on to every video
 * button, and Refresh passes on to the inventory.
 */
using System;
using Acme.Gui.Abstractions;
using Acme.Helpers;
using Containers;
using UnityEngine;
using Zenject;
using Other;
using Survival.Models;
using Survival.Widgets;

namespace Survival.Views.Panels {
    public class ChestPanel : AbstractPanel {

        [SerializeField] private UILabel _headerLabel;
        [SerializeField] private DragContainerDisplay _inventory;

        [SerializeField] private BlinkButton[] _videos; 
        
        public void Set(IStorage storage) {
            _inventory.Initialize(storage);
        }

        public void Listen(string headerLable, Action<int, IStorage> onClick, Action<int, IStorage> onDrag, Action<int> onVideo, DragItem dragItem) {
            _headerLabel.text = headerLable;
            
            _inventory.Listen(onClick, onDrag, dragItem);

            int last = 0;
            
            foreach (var video in _videos) {
                // Copying the counter into a fresh local gives each lambda its own index. With
                // three buttons they report 0, 1 and 2, not the final count.
                var index = last;
                
                // Alpha and scale are reset to 1 before each button is shown, so every Listen
                // starts the buttons from the same look, whatever state they were left in.
                video.GetComponent<UIWidget>().alpha = 1f;
                video.transform.localScale = new Vector3(1f, 1f, 1f);
                video.Listen(() => {
                    onVideo.Invoke(index);
                });
                
                video.Activate();
                last += 1;
            }
        }
        
        public override void Unlisten() {
            foreach (var video in _videos) {
                video.Unlisten();
            }
            
            _inventory.Unlisten();
        }

        public void Blink() {
            foreach (var video in _videos) {
                video.Blink();
            }
        }

        public void Off() {
            foreach (var video in _videos) {
                video.Off();
            }
        }

        public void Refresh() {
            _inventory.Refresh();
        }
    }
}
