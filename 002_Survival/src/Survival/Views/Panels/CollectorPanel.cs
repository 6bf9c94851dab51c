/*
 * Station panel for a collector. It registers one container named "Output", built from the input
 * cell prefab and grid. On top of the base station wiring, it adds a video button plus buttons
 * that report a cell index through onOpenCell. OpenCraftWindow shows every Output cell with its
 * background cleared and lays out the grid again.
 */
using System;
using Acme.Helpers;
using Survival.Models;
using Survival.Widgets;

namespace Survival.Views.Panels {

    public class CollectorPanel : StationAbstractPanel {

        [UnityEngine.SerializeField] private SimpleButton _videoButton;
        [UnityEngine.SerializeField] private SimpleButton[] _videos;
        
        public override void ContainerRegister() {
            _containers.Add("Output", new Container(_cellInputPrefab, _gridInput));
        }

        public void Listen(string headerLable, Action onCollect, Action onVideo, Action<int> onOpenCell, DragItem dragItem) {
            // The base wiring of header, collect callback and drag item runs first, and the extra
            // buttons are layered on it. Unlisten mirrors this by calling base.Unlisten before
            // releasing them.
            Listen(headerLable, onCollect, dragItem);
            
            _videoButton.Listen(onVideo);

            int last = 0;
            
            foreach (var video in _videos) {
                // Each closure gets its own copy of the index, so the second button reports 1.
                var index = last;
                
                video.GetComponent<UIWidget>().alpha = 1f;
                video.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
                video.Listen(() => {
                    onOpenCell.Invoke(index);
                });                
                
                video.Activate();
                last += 1;
            }
        }

        public override void Unlisten() {
            base.Unlisten();

            _videoButton.Unlisten();
            
            foreach (var video in _videos) {
                video.Unlisten();
            }
        }
        
        /// <summary>
        /// The recipe argument is not read here; every cell is shown whatever is passed.
        /// </summary>
        public override void OpenCraftWindow(StationRecipe reciept) {
            var recieptContainer = GetConteiner("Output");    
            for (int i = 0; i < recieptContainer.Cells.Length; ++i) {
                var cell = recieptContainer.Cells[i];
                cell.DisableBackground();
                cell.gameObject.SetActive(true);
            }
            recieptContainer.CellsGrid.Reposition();
        }
    }
}
