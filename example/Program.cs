/*
 * Drives the game scripts by hand in place of the engine loop, calling their message methods by
 * name through SendMessage. Main takes a fruit name in args[0] and an impulse in args[1]. It hits
 * a soft body built on an 11 by 11 vertex grid, steps Update frames, and prints the largest vertex
 * offset from the rest grid and whether an impact sound started. It then sends the outro a trigger
 * entry from a bare collider and from the player, and prints the camera, fruit groups and
 * controller state. Finally it prints the oven animator's IsOpen flag after Open and after Close.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// Plays the engine's part.
public static class Program
{
    public static void Main(string[] args)
    {
        var deformer = SoftBody();
        // Invariant culture, so a value like 2.5 parses the same under any locale.
        Hit(deformer, float.Parse(args[1], CultureInfo.InvariantCulture));
        Frames(deformer, 3);
        Console.Write($"Dent after the hit {Dent(deformer):F5}");
        Frames(deformer, 100);
        Console.WriteLine($", 100 frames later {Dent(deformer):F5}");
        var audio = deformer.SoundAudioSource;
        Console.WriteLine(audio.isPlaying ? $"Impact sound, volume {audio.volume}" : "No impact sound");

        // The parse is case-sensitive, and a name that is not a member throws.
        var outro = OutroScene(Enum.Parse<ControllableFruit>(args[0]), out var player);
        var controller = player.GetComponentInChildren<PlayerController>().gameObject;
        // The bare collider goes first, so its line shows the scene before the player's entry.
        foreach (var other in new[] { New<Collider>(), player })
        {
            outro.gameObject.SendMessage("OnTriggerEnter", other);
            Console.WriteLine($"{(other == player ? "Player" : "Stranger")}: outro camera main "
                + $"{Camera.main == outro.OutroCamera}, shown Pineapples/Pears/Bananas {outro.Pineapples.activeSelf}/"
                + $"{outro.Pears.activeSelf}/{outro.Bananas.activeSelf}, controller active {controller.activeSelf}");
        }

        var oven = New<Oven>();
        var animator = oven.gameObject.AddComponent<Animator>();
        oven.Open();
        Console.Write($"Oven open {animator.GetBool("IsOpen")}");
        oven.Close();
        Console.WriteLine($", then {animator.GetBool("IsOpen")}");
    }

    public static T New<T>() where T : Component, new() => new GameObject().AddComponent<T>();

    public static MeshDeformer SoftBody()
    {
        var body = new GameObject();
        var deformer = body.AddComponent<MeshDeformer>();
        deformer.SpringForce = 20f;
        deformer.OriginalColor = new Color(1f, 0.9f, 0.3f);
        deformer.DeformedColor = new Color(0.5f, 0.3f, 0.1f);
        deformer.MeshFilter = body.AddComponent<MeshFilter>();
        deformer.MeshFilter.mesh = new Mesh { vertices = Grid() };
        deformer.MeshCollider = body.AddComponent<MeshCollider>();
        deformer.SoundAudioSource = body.AddComponent<AudioSource>();
        deformer.ImpactSound = new ImpactSound { Sound = new AudioClip(), ImpactThreshold = 2f, ImpactRange = 4f };
        // Sent only after every field and component is set.
        body.SendMessage("Start");
        return deformer;
    }

    // Vertex 60 is the centre.
    public static Vector3[] Grid() =>
        Enumerable.Range(0, 121).Select(i => new Vector3(i % 11 * 0.2f - 1f, 0f, i / 11 * 0.2f - 1f)).ToArray();

    public static void Hit(MeshDeformer deformer, float impulse) => deformer.gameObject.SendMessage("OnCollisionEnter",
        new Collision(new Vector3(0f, -impulse, 0f), new ContactPoint(new Vector3(), new Vector3(0f, -1f, 0f))));

    public static void Frames(MeshDeformer deformer, int count)
    {
        for (int i = 0; i < count; i++)
            deformer.gameObject.SendMessage("Update");
    }

    public static float Dent(MeshDeformer deformer) =>
        deformer.MeshFilter.mesh.vertices.Zip(Grid(), (now, rest) => (now - rest).magnitude).Max();

    public static Outro OutroScene(ControllableFruit fruit, out Collider player)
    {
        var manager = New<GameManager>();
        manager.ControlledFruit = fruit;
        manager.gameObject.SendMessage("Awake");
        // Before any trigger, only this camera can be main, because the outro camera is disabled
        // and has no tag.
        New<Camera>().tag = "MainCamera";

        var outro = New<Outro>();
        outro.OutroCamera = New<Camera>();
        outro.OutroCamera.enabled = false;
        foreach (var group in new[] { outro.Pineapples = new GameObject(), outro.Pears = new GameObject(),
            outro.Bananas = new GameObject(), outro.ShowOnPlay = new GameObject() })
            group.SetActive(false);
        outro.gameObject.AddComponent<OutroTrigger>().Outro = outro;

        player = New<Collider>();
        // The controller lives on a child of the player and is reached only through
        // GetComponentInChildren.
        New<PlayerController>().transform.SetParent(player.transform);
        return outro;
    }
}
