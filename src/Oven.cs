/*
 * Opens and closes by setting the IsOpen bool on this object's Animator.
 */
using UnityEngine;

public class Oven : MonoBehaviour
{
    public void Open()
    {
        GetComponent<Animator>().SetBool("IsOpen", true);
    }

    public void Close()
    {
        GetComponent<Animator>().SetBool("IsOpen", false);
    }
}
