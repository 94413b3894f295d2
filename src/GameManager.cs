/*
 * Holds the chosen fruit; Awake makes this instance the static Inst.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Inst;

    public ControllableFruit ControlledFruit;

    private void Awake()
    {
        Inst = this;
    }
}
