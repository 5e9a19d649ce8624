using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty data folder and builds its scene through example/Scene.cs.
/// </summary>
public abstract class SceneTest
{
    protected StringWriter log = new StringWriter();

    protected SceneTest()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Application.systemLanguage = SystemLanguage.English;
        Console.SetOut(log);
    }

    protected static readonly IEqualityComparer<float> Near = EqualityComparer<float>.Create((x, y) => Math.Abs(x - y) < 0.001f * Math.Max(1f, Math.Abs(x)), f => 0);

    protected static SettingsManager Settings => Scene.Get<SettingsManager>("Settings");

    protected static ParticleManager Particles => Scene.Get<ParticleManager>("Particles");

    // Builds the scene and runs its first frame, in which the game boots.
    protected static void Boot()
    {
        Scene.Build();
        Frames(1);
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Host.RunFrame(1f / 60f);
        }
    }
}
