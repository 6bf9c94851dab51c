/*
 * Zenject signal carrying a button's parameters and its click callback.
 */
using Zenject;

namespace FloatingButton.Signals {
    public class AddButton : Signal<FloatingButtonParameters, System.Action, AddButton> {}
}
