/*
 * Drives the particle and beam effect managers through a booted scene and checks pooling,
 * placement, colour tinting, sound, lifetimes and recycling. Each test calls Boot first, plays
 * effects through the Particles accessor and advances time with Frames. Switching Time.timeScale
 * tells game-time lifetimes from real-time ones. Colours are read back from the start colour of
 * the root system and then its children.
 */
using System.Linq;
using FMODUnity;
using UnityEngine;
using Xunit;

public class EffectTests : SceneTest
{
    static readonly Color red = new Color(1f, 0f, 0f);

    /// <summary>
    /// Index 0 is the root system's main.startColor and index 1 its first child's, in hierarchy
    /// order.
    /// </summary>
    static Color[] StartColors(ParticleSystem pfx) => pfx.GetComponentsInChildren<ParticleSystem>().Select(system => system.main.startColor).ToArray();

    [Fact]
    public void EffectSpawnsFromItsPoolUnderTheParentPlaysItsSoundAndRecyclesOnGameTime()
    {
        Boot();
        Assert.Equal(2, Host.objects.Count(o => o.name == "HitPrefab(Clone)"));
        Transform parent = Scene.objects["WipeTarget"].transform;
        ParticleSystem hit = Particles.PlayPFX(PFXType.Hit, new Vector3(1, 0, 0), parent);
        // Still two clones, so PlayPFX took an instance from the pool instead of instantiating
        // one.
        Assert.Equal(2, Host.objects.Count(o => o.name == "HitPrefab(Clone)"));
        // Requested at (1,0,0), the effect ends one unit higher at (1,1,0), under WipeTarget with
        // a local scale of 2.
        Assert.Equal((new Vector3(1, 1, 0), parent, new Vector3(2, 2, 2)), (hit.transform.position, hit.transform.parent, hit.transform.localScale));
        Assert.True(hit.isEmitting);
        // The sound plays at the requested point, not at the raised effect position.
        Assert.Equal(("event:/SFX/Hit", new Vector3(1, 0, 0)), RuntimeManager.played.Single());

        Frames(20);
        Time.timeScale = 0f;
        // 20 frames of 1/60 s is a third of a second of game time, and the 30 paused frames add
        // none, so the effect is still active.
        Frames(30);
        Assert.True(hit.gameObject.activeSelf);
        Time.timeScale = 1f;
        Frames(12);
        // Twelve more frames bring game time to 32/60 s, after which the effect is inactive and
        // detached from its parent.
        Assert.False(hit.gameObject.activeSelf);
        Assert.Null(hit.transform.parent);
    }

    [Fact]
    public void EffectsTakeTheLevelColourOnlyWithALevelLoaded()
    {
        Boot();
        Level level = Scene.Get<Level>("Level");
        // With a level loaded, Dust takes the dust colour on both systems while Splash tints only
        // its root with the water colour.
        Assert.Equal(new[] { level.dustColor, level.dustColor }, StartColors(Particles.PlayPFX(PFXType.Dust, Vector3.zero)));
        Assert.Equal(new[] { level.waterColor, Color.white }, StartColors(Particles.PlayPFX(PFXType.Splash, Vector3.zero)));
        Scene.Get<LevelManager>("Level").level = null;
        Assert.Equal(new[] { Color.white, Color.white }, StartColors(Particles.PlayPFX(PFXType.Dust, Vector3.zero)));
    }

    [Fact]
    public void EffectWithAColourTintsTheRootAndTheChildrenByTheStage()
    {
        Boot();
        // An explicit colour tints the root in all three cases, while the child gets the dust
        // colour, the tint again or white depending on the type.
        Assert.Equal(new[] { red, Scene.Get<Level>("Level").dustColor }, StartColors(Particles.PlayPFX(PFXType.Dust, Vector3.zero, red)));
        Assert.Equal(new[] { red, red }, StartColors(Particles.PlayPFX(PFXType.Hit, Vector3.zero, red)));
        Assert.Equal(new[] { red, Color.white }, StartColors(Particles.PlayPFX(PFXType.Splash, Vector3.zero, red)));
    }

    [Fact]
    public void LoopingEffectStaysUntilStoppedOrCleanedUp()
    {
        Boot();
        ParticleSystem smoke = Particles.PlayPFX(PFXType.Smoke, Vector3.zero);
        Frames(200);
        Particles.StopPFXAndRecycle(smoke);
        // Stopping halts emission on the root and its child, but the object stays active until it
        // returns to the pool 122 frames later.
        Assert.Equal((true, false, false), (smoke.gameObject.activeSelf, smoke.isEmitting, smoke.GetComponentsInChildren<ParticleSystem>()[1].isEmitting));
        Frames(122);
        Assert.False(smoke.gameObject.activeSelf);

        ParticleSystem hit = Particles.PlayPFX(PFXType.Hit, Vector3.zero);
        smoke = Particles.PlayPFX(PFXType.Smoke, Vector3.zero);
        Frames(20);
        Particles.CleanUpParticles();
        Assert.False(hit.gameObject.activeSelf || smoke.gameObject.activeSelf);
        // The recycled Hit is handed out again, and it is still active 20 frames later, so its
        // lifetime restarted on reuse.
        Assert.Same(hit, Particles.PlayPFX(PFXType.Hit, Vector3.zero));
        Frames(20);
        Assert.True(hit.gameObject.activeSelf);
    }

    [Fact]
    public void UnknownEffectWithARotationLogsAndReturnsNull()
    {
        Boot();
        Assert.Null(Particles.PlayPFX((PFXType)9, Vector3.zero, null, new Quaternion()));
        Assert.Contains("Error: Could not find particle asset for 9", log.ToString());
    }

    [Fact]
    public void BeamShrinksOnRealTimeThenGoesBackToItsPool()
    {
        Boot();
        VFXBeam beam = Scene.Get<VFXBeam>("Beam");
        LineRenderer line = Scene.Get<LineRenderer>("Beam");
        // Time is frozen, so any shrinking below comes from real time.
        Time.timeScale = 0f;
        beam.StartCoroutine(beam.ShootBeam(Vector3.zero, new Vector3(10, 0, 0), red));
        Assert.Equal((2, Vector3.zero, new Vector3(10, 0, 0)), (line.positionCount, line.GetPosition(0), line.GetPosition(1)));
        Assert.Equal((new Color(1, 0, 0, 0), red), (line.startColor, line.endColor));
        Frames(5);
        Assert.Equal(0.6875f, line.startWidth, 3);
        Assert.Equal(line.startWidth, line.endWidth);
        Frames(8);
        // After 13 frames the width rests at 0.25 and the beam is inactive, and the next Spawn
        // returns this same instance.
        Assert.Equal((0.25f, false), (line.startWidth, beam.gameObject.activeSelf));
        Assert.Same(beam, Scene.Get<VFXBeam>("BeamPrefab").Spawn(Vector3.zero, new Quaternion()));
    }
}
