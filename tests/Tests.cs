/*
 * xUnit tests for the soft body, the outro and the oven, built with Program's helpers so they
 * check the same scenes Main prints. xUnit makes a new class instance per test, so each
 * MeshDeformerTests test gets its own unhit body, but every object stays in the stub's static list
 * for the whole run. Mesh tests hit the grid, step frames by hand and read vertices back through
 * Dent and the mesh. Outro tests send the trigger message and then read which cameras and groups
 * ended up active.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Program;

// The stand-in keeps all objects in one list.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MeshDeformerTests
{
    private readonly MeshDeformer deformer = SoftBody();

    [Fact]
    public void HitDentsRecoloursAndSpringsBack()
    {
        Hit(deformer, 4f);
        Frames(deformer, 3);
        var mesh = deformer.MeshFilter.mesh;
        Assert.True(mesh.vertices[60].y < 0f);
        Assert.True(mesh.colors[60].r < deformer.OriginalColor.r);
        Assert.Same(mesh, deformer.MeshCollider.sharedMesh);
        float dent = Dent(deformer);
        Frames(deformer, 100);
        Assert.True(Dent(deformer) < dent);
    }

    [Fact]
    public void HitOfHalfMovesNoVertex()
    {
        Hit(deformer, 0.5f);
        Frames(deformer, 3);
        Assert.Equal(0f, Dent(deformer));
    }

    [Fact]
    public void VertexOnTheContactPlaneBeyondThePointCutoffIsPushedAlongDir()
    {
        deformer.ApplyDeformingForce(new Vector3(), new Vector3(0f, -1f, 0f), 10f);
        Frames(deformer, 1);
        // Vertex 64 lies at (0.8, 0, 0).
        Assert.True(deformer.MeshFilter.mesh.vertices[64].y < 0f);
    }

    [Theory]
    [InlineData(4f, true, true)]
    [InlineData(2f, true, false)]
    [InlineData(4f, false, false)]
    public void SoundPlaysOverTheThresholdScaledByTheHit(float impulse, bool hasImpactSound, bool plays)
    {
        var sound = deformer.ImpactSound.Sound;
        // Nulling ImpactSound must silence even an impulse of 4.
        if (!hasImpactSound)
            deformer.ImpactSound = null;
        Hit(deformer, impulse);
        var audio = deformer.SoundAudioSource;
        Assert.Equal(plays, audio.isPlaying);
        // With threshold 2 and range 4 from SoftBody, impulse 4 must give volume 0.5; the silent
        // cases keep the source's default volume of 1 and no clip.
        Assert.Equal(plays ? 0.5f : 1f, audio.volume);
        Assert.Equal(plays ? sound : null, audio.clip);
    }
}

public class OutroTests
{
    // Objects outlive tests: put away the camera that an earlier test left as main.
    public OutroTests() => Camera.main?.gameObject.SetActive(false);

    [Theory]
    [InlineData(ControllableFruit.Pineapple)]
    [InlineData(ControllableFruit.Pear)]
    [InlineData(ControllableFruit.Banana)]
    public void PlayerEntryPlaysTheOutroOnceForTheChosenFruit(ControllableFruit fruit)
    {
        var outro = OutroScene(fruit, out var player);
        outro.gameObject.SendMessage("OnTriggerEnter", player);
        // A second Play, for the next fruit, must change nothing.
        GameManager.Inst.ControlledFruit = (ControllableFruit)(((int)fruit + 1) % 3);
        outro.Play();
        Assert.Same(outro.OutroCamera, Camera.main);
        Assert.True(outro.ShowOnPlay.activeSelf);
        Assert.Equal(Enum.GetValues<ControllableFruit>().Select(f => f == fruit),
            new[] { outro.Pineapples.activeSelf, outro.Pears.activeSelf, outro.Bananas.activeSelf });
        // The stub's GetComponentInChildren still returns the controller after its object is
        // switched off, so activeSelf can be read here.
        Assert.False(player.GetComponentInChildren<PlayerController>().gameObject.activeSelf);
    }

    [Fact]
    public void ColliderWithNoPlayerChangesNothing()
    {
        var outro = OutroScene(ControllableFruit.Pear, out _);
        outro.gameObject.SendMessage("OnTriggerEnter", New<Collider>());
        Assert.False(outro.HasPlayed);
    }
}

public class OvenTests
{
    [Fact]
    public void OpenSetsIsOpenAndCloseClearsIt()
    {
        var oven = New<Oven>();
        var animator = oven.gameObject.AddComponent<Animator>();
        oven.Open();
        Assert.True(animator.GetBool("IsOpen"));
        oven.Close();
        Assert.False(animator.GetBool("IsOpen"));
    }
}
