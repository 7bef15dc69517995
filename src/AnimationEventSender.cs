/*
 * Calls the method named by the given string on targetObject through SendMessage; it does nothing
 * when no target is set.
 */
using UnityEngine;

public class AnimationEventSender : MonoBehaviour
{   
    public GameObject targetObject;

    public AnimationEventSender() 
    {
    }

    public void DoFuction(string message)
    {
        if (targetObject != null){
            targetObject.SendMessage( message );
        }
    }
}
