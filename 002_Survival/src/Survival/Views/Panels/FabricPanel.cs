/*
 * Station panel for a fabricator. It registers one "Output" container and adds a video button on
 * top of the base station wiring. OpenCraftWindow previews a recipe's results in that container's
 * cells.
 */
using System;
using Survival.Models;
using Survival.Widgets;
using Things.Models;

namespace Survival.Views.Panels {

    public class FabricPanel : StationAbstractPanel {

        [UnityEngine.SerializeField] private SimpleButton _videoButton;
        
        #region UI
        
        public override void ContainerRegister() {
            _containers.Add("Output", new Container(_cellInputPrefab, _gridInput));
        }

        public void Listen(string headerLable, Action onCollect, Action onVideo, DragItem dragItem) {
            Listen(headerLable, onCollect, dragItem);
            
            _videoButton.Listen(onVideo);
        }

        public override void Unlisten() {
            base.Unlisten();

            _videoButton.Unlisten();
        }

        public override void OpenCraftWindow(StationRecipe reciept) {
            var recieptContainer = GetConteiner("Output");    
            for (int i = 0; i < recieptContainer.Cells.Length; ++i) {
                var cell = recieptContainer.Cells[i];
                // A cell shows a result icon and amount while its index is within the result list;
                // otherwise it is hidden. With 4 cells and 2 results, cells 0 and 1 show, and a
                // null recipe hides them all.
                if (reciept != null && i < reciept.Result.Length) {
                    var element = reciept.Result[i];
                    // Activation is only switched when needed, so cells that are already visible
                    // aren't toggled.
                    if (!cell.gameObject.activeSelf) {
                        cell.gameObject.SetActive(true);
                    }
                    cell.SetBackground(element.Item.Icon, element.Amount.ToString());
                }
                else {
                    cell.gameObject.SetActive(false);
                }
            }
            recieptContainer.CellsGrid.Reposition();
        }
        
        #endregion
    }
}
