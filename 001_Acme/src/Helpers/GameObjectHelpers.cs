/*
 * Extension methods that show or hide the GameObject of a component or object, doing nothing when
 * the target is null.
 */
using UnityEngine;

namespace Acme.Helpers
{
   public static class GameObjectHelpers
    {
       public static void Activate(this MonoBehaviour monoBehaviour)
       {
           // Unity's == also treats destroyed objects as null, so a destroyed component is skipped
           // instead of throwing.
           if (monoBehaviour != null)
           {
               monoBehaviour.gameObject.SetActive(true);
           }
       }
  
        public static void Deactivate(this MonoBehaviour monoBehaviour)
       {
            if (monoBehaviour != null)
            {
                monoBehaviour.gameObject.SetActive(false);
            }
       }

        public static void Activate(this GameObject gameObject)
        {
            if (gameObject != null)
            {
                gameObject.SetActive(true);
            }
        }

        public static void Deactivate(this GameObject gameObject)
        {
            if (gameObject != null)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
