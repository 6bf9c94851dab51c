/*
 * Base for crafting station panels. It keeps named cell containers, each holding a prefab, a grid
 * and an array of cell widgets, and maps a storage to a container by the first dot-separated part
 * of the storage's Uid. Awake registers the containers, and subclasses add more through
 * ContainerRegister. ContainerListen creates one draggable cell per storage cell, Refresh draws
 * the storage contents into them, and ContainerUnlisten destroys them. OpenCraftWindow shows a
 * recipe's consumed items in the input cells, and Format turns seconds into timer text.
 */
using System;
using System.Collections.Generic;
using Acme.Gui.Abstractions;
using Containers;
using Containers.Models;
using Survival.Models;
using Survival.Widgets;
using UnityEngine;

namespace Survival.Views.Panels
{
    public abstract class StationAbstractPanel : AbstractPanel
    {
        [Header("----- Cells Setting -----")]
        [SerializeField]
        protected GameObject _cellInputPrefab;
        [SerializeField]
        protected UIGrid _gridInput;

        [Header("----- Other Setting ------")]
        [SerializeField]
        private UILabel _headerLabel;
        [SerializeField]
        protected UILabel jp;
        [SerializeField]
        protected SimpleInteractableButton _advertise;

        /// <summary>
        /// Keys are container names matched against the first part of a storage Uid, so a Uid such
        /// as "Input.x" maps to "Input".
        /// </summary>
        protected Dictionary<string, Container> _containers = new Dictionary<string, Container>();
        private DragItem _dragItem;

        private void Awake()
        {
            ContainerRegister();
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so each container name can be registered only
        /// once per panel. Overrides call base first and then add their own names.
        /// </summary>
        public virtual void ContainerRegister()
        {
            _containers.Add("Input", new Container(_cellInputPrefab, _gridInput));
        }

        /// <summary>
        /// Stores the drag item that ContainerListen later hands to every cell it creates.
        /// </summary>
        protected void Listen(string headerLable, Action onCollect, DragItem dragItem)
        {
            _dragItem = dragItem;
            _headerLabel.text = headerLable;
            _advertise.Listen(onCollect);
        }

        public void SetActiveCollect(bool active)
        {
            if (active)
            {
                _advertise.SetSpriteActive();
            }
            else
            {
                _advertise.SetSpriteDeactive();
            }
        }

        public virtual void OpenCraftWindow(StationRecipe reciept)
        {
            var inputContainer = GetConteiner("Input");
            for (int i = 0; i < inputContainer.Cells.Length; i++)
            {
                var cellScripts = inputContainer.Cells[i];
                // Cells beyond the recipe's Consume count are hidden, and so are all cells when
                // the recipe is null. With 4 cells and 2 ingredients, cells 0–1 show and cells 2–3
                // hide.
                if(reciept != null && i < reciept.Consume.Length)
                {
                    var currentCellRecipe = reciept.Consume[i];
                    if(!cellScripts.gameObject.activeSelf)
                    {
                        cellScripts.gameObject.SetActive(true);
                    }
                    cellScripts.SetBackground(currentCellRecipe.Item.Icon, currentCellRecipe.Amount.ToString());
                }
                else
                {
                    cellScripts.gameObject.SetActive(false);
                }
            }
            inputContainer.CellsGrid.Reposition();
        }

        public override void Unlisten()
        {
            _advertise.Unlisten();
        }

        public virtual void Refresh(IStorage storage)
        {
            // RemoveEmptyEntries skips empty segments, so a leading dot as in ".Output.1" still
            // yields "Output".
            var name = storage.Uid.Split(new[] {'.'}, StringSplitOptions.RemoveEmptyEntries)[0];
            var container = GetConteiner(name);

            // Returns without drawing when no container has that name, or when ContainerListen has
            // not created its cells yet.
            if (container == null || container.Cells == null)
            {
                return;
            }

            // The loop stops at the shorter of the two arrays, so a size mismatch leaves the extra
            // cells untouched.
            for (int i = 0; i < storage.Cells.Length && i < container.Cells.Length; i++)
            {
                Refresh(storage.Cells[i], container.Cells[i]);
            }
        }

        /// <summary>
        /// Empty storage cells clear their widget. Filled ones show the icon and quantity and copy
        /// the cell's selection state.
        /// </summary>
        private static void Refresh(Cell cell, DraggableItemCell widget)
        {
            if (cell.Thing == null)
            {
                widget.Clear();
            }
            else
            {
                widget.Set(cell.Thing.Icon, cell.Quantity.ToString());

                if (cell.Selected)
                {
                    widget.Select();
                }
                else
                {
                    widget.Deselect();
                }
            }
        }

        public virtual void Set(long time)
        {
            jp.text = Format(time);
        }

        /// <summary>
        /// Under a minute, plain seconds are shown ("45"). Otherwise the text is minutes and
        /// two-digit seconds: 125 gives "2:05" and 600 gives "10:00".
        /// </summary>
        protected virtual string Format(long time)
        {
            long minutes = time / 60;
            long seconds = time % 60;
            if (minutes == 0)
            {
                return seconds.ToString();
            }

            string sec = seconds < 10 ? ("0" + seconds) : seconds.ToString();
            return minutes + ":" + sec;
        }

        public virtual void ContainerListen(Action<int, IStorage> onClick, Action<int, IStorage> onDrag, IStorage storage)
        {
            var name = storage.Uid.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries)[0];
            var container = GetConteiner(name);

            // One widget is created per storage cell. Its index and the storage are passed on so
            // the click and drag callbacks can report which cell of which storage was used.
            container.Cells = new DraggableItemCell[storage.Cells.Length];
            
            for (int i = 0; i < storage.Cells.Length; i++)
            {
                GameObject go = Instantiate(container.CellPrefab, container.CellsGrid.transform);

                DraggableItemCell cell = go.GetComponent<DraggableItemCell>();
                cell.Listen(i, onClick, onDrag, _dragItem, storage);

                container.Cells[i] = cell;
            }

            container.CellsGrid.Reposition();
        }

        public virtual void ContainerUnlisten(IStorage storage)
        {
            var name = storage.Uid.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries)[0];
            var container = GetConteiner(name);
            foreach (var c in container.Cells)
            {
                c.Unlisten();
                Destroy(c.gameObject);
            }
            // Clearing Cells makes Refresh skip this container until ContainerListen runs for it
            // again.
            container.Cells = null;
        }

        protected Container GetConteiner(string uid)
        {
            if (!_containers.ContainsKey(uid))
            {
                return null;
            }

            return _containers[uid];
        }

        protected class Container
        {
            public GameObject CellPrefab;
            public DraggableItemCell[] Cells;
            public UIGrid CellsGrid;

            /// <summary>
            /// The private parameterless constructor forces callers to supply a prefab and a grid.
            /// </summary>
            private Container()
            {
            }

            public Container(GameObject cellPrefab, UIGrid cellsGrid)
            {
                CellPrefab = cellPrefab;
                CellsGrid = cellsGrid;
            }
        }
    }
}
