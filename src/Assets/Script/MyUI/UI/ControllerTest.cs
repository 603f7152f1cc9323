/*
 * A MonoBehaviour with [ExecuteAlways], so Update also runs in edit mode; it logs when the right
 * trigger is pulled or the Up button is pressed.
 */
using UnityEngine;
[ExecuteAlways]
public class ControllerTest : MonoBehaviour
{
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // Input.GetAxis throws if "RightTrigger" is not defined in the Input Manager, and
        // GetButtonDown throws likewise for "Up".
        if (Input.GetAxis("RightTrigger") > 0)
        {
            Debug.Log("fire");
        }

        if (Input.GetButtonDown("Up"))
        {
            Debug.Log("up");
        }
    }
}
