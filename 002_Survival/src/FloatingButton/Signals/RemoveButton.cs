/*
 * Zenject signal carrying the parameters of the button to remove.
 */
using Zenject;

namespace FloatingButton.Signals {
    public class RemoveButton : Signal<FloatingButtonParameters, RemoveButton> {}
}
