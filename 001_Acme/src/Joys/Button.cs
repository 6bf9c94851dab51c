/*
 * Plain holder of one button's state flags; nothing here sets or clears them.
 */
namespace Acme.Joys
{
   public class Button
   {
        public bool JustPressed;
        public bool Pressed;
        public bool Released;
    }
}
