/*
 * Plays the ending once. It hands the view to OutroCamera, shows ShowOnPlay and the fruit group
 * that matches GameManager.Inst.ControlledFruit, and turns off the objects that hold a
 * PlayerController. HasPlayed makes any call after the first do nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Outro : MonoBehaviour
{
    public Camera OutroCamera;
    public string RestartGameScene;
    public Transform PlayerSpawnLocation;
    public GameObject Pineapples, Pears, Bananas;
    public GameObject ShowOnPlay;

    public bool HasPlayed = false;

    public void Play()
    {
        if (HasPlayed)
            return;

        HasPlayed = true;

        Camera.main.enabled = false;
        // Retagging makes later Camera.main lookups return the outro camera.
        OutroCamera.tag = "MainCamera";
        OutroCamera.enabled = true;
        ShowOnPlay.SetActive(true);

        switch (GameManager.Inst.ControlledFruit)
        {
            case ControllableFruit.Pear:
                Pears.SetActive(true);
                break;
            case ControllableFruit.Banana:
                Bananas.SetActive(true);
                break;
            case ControllableFruit.Pineapple:
                Pineapples.SetActive(true);
                break;
            // Any other fruit value shows no fruit group.
            default:
                break;
        }

        // FindObjectsOfType finds only active objects, so controllers that are already inactive
        // are skipped.
        foreach(var controller in FindObjectsOfType<PlayerController>())
        {
            controller.gameObject.SetActive(false);
        }
    }

    private void Update()
    {
    }
}
