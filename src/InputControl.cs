/*
 * Turns touches into press and release events. It ignores them on the title, while paused, and in
 * any frame where the first touch lands on a UI element.
 */
using UnityEngine;

public class InputControl : MonoBehaviour 
{

   RaycastHit omitRaycastData;

	void Update () 
   {
      if (GameController.instance.onTitle || Time.timeScale == 0f)
      {
         return;
      }

      if (Input.touches.Length > 0 && UICamera.Raycast(new Vector3(Input.touches[0].position.x, Input.touches[0].position.y, 0), out omitRaycastData))
      {
         return;
      }

      foreach (Touch touch in Input.touches)
      {
         if (touch.phase == TouchPhase.Began)
         {
            this.UserPressed(true);
         }
         else if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
         {
            this.UserPressed(false);
         }
      }
   }

   /// <summary>
   /// A press starts the round if needed and presses jump; a release only releases jump.
   /// </summary>
   void UserPressed(bool state)
   {
      if (state)
      {
         GameController.instance.UserPressed();
      }

      PlayerControl.instance.JumpPressed(state, false);
   }
}
