/*
 * Disables the Canvas on this GameObject during Awake, so it starts hidden.
 */
using UnityEngine;

public class DialogCanvasSetting : MonoBehaviour {
    private void Awake()
    {
        GetComponent<Canvas>().enabled = false;
    }
}
