/*
 * Starts the outro when a collider enters this trigger and it, or one of its children, has a
 * PlayerController.
 */
using UnityEngine;

public class OutroTrigger : MonoBehaviour
{
    public Outro Outro;

    private void OnTriggerEnter(Collider other)
    {
        if(other.GetComponentInChildren<PlayerController>() != null)
        {
            // Reached the end
            Outro.Play();
        }
    }
}
