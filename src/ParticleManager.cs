/*
 * Spawns pooled particle effects by type and hands them back to their pools when done. Setup must
 * run first: it records each prefab's scale and creates a pool of quantity instances. The PlayPFX
 * overloads look up the effect entry, spawn it at the position plus offset, and may reparent it
 * and tint it from the level or a caller color. They then play its audio event and add it to
 * activeParticles. Non-looping effects recycle themselves after their duration, and
 * CleanUpParticles recycles everything still listed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParticleManager : Singleton<ParticleManager>
{
    /// <summary>
    /// Inspector entry for one effect type; pfxColor picks whether the level's dust or water color
    /// tints the spawned system, and recolorChildren whether the tint reaches every nested system.
    /// </summary>
    [Serializable]
    public class ParticleEffect
    {
        public PFXType type;
        public ParticleSystem prefab;
        [HideInInspector]
        public Vector3 initialScale = Vector3.one;
        public int quantity;
        public Vector3 offset = Vector3.zero;
        public PFXColor pfxColor;
        public bool recolorChildren = true;
        [FMODUnity.EventRef]
        public string audioEvent;
    }
    /// <summary>
    /// Searched by a linear scan that returns the first matching type, so a duplicate entry is
    /// never used.
    /// </summary>
    public ParticleEffect[] particleEffectList;
    [SerializeField]
    private List<ParticleSystem> activeParticles = new List<ParticleSystem>();
    [SerializeField]
    private List<ParticleSystem> particlesToRecycle = new List<ParticleSystem>();

    public void Setup()
    {
        // initialize initial scales of all particle effects for when to reset back to the original scale.
        for (int i = 0; i < particleEffectList.Length; i++)
        {
            // Entries without a prefab get no pool.
            if (this.particleEffectList[i].prefab != null)
            {
                // Each spawn resets the instance's local scale to this captured value before any
                // reparenting.
                this.particleEffectList[i].initialScale = this.particleEffectList[i].prefab.transform.localScale;
                this.particleEffectList[i].prefab.CreatePool(this.particleEffectList[i].quantity);
            }
        }
        this.activeParticles.Clear();
    }

    private ParticleEffect GetEffectAsset(PFXType type)
    {
        for (int i = 0; i < this.particleEffectList.Length; i++)
        {
            if (type == this.particleEffectList[i].type)
            {
                return this.particleEffectList[i];
            }
        }
        Debug.Log("Error: particle effect not found");
        return null;
    }

    ParticleSystem SpawnPFX(PFXType type, Vector3 position, Transform parent=null, Quaternion rotation = new Quaternion())
    {
        ParticleEffect effectAsset = this.GetEffectAsset(type);

        if (effectAsset == null)
        {
            Debug.LogError("Could not find particle asset for " + type);
            return null;
        }

        ParticleSystem pfx = effectAsset.prefab.Spawn(position + effectAsset.offset, rotation);
        // Set before SetParent, which keeps the world position, rotation and scale, so the
        // parent's scale changes the local values rather than the visible size.
        pfx.transform.localScale = effectAsset.initialScale;

        if (parent != null)
        {
            pfx.transform.SetParent(parent, true);
        }

        // Tinting needs a loaded level; without one, or with PFXColor.None, the prefab's own start
        // colors stay.
        if (effectAsset.pfxColor != PFXColor.None)
        {
            if (Singleton<LevelManager>.Instance.level != null)
            {
                Color color = new Color();
                switch (effectAsset.pfxColor)
                {
                    case PFXColor.Dust:
                        color = ColorManager.Instance.GetDustColorAtPosition(position + effectAsset.offset);
                        break;
                    case PFXColor.Water:
                        color = Singleton<LevelManager>.Instance.level.waterColor;
                        break;
                }

                if (effectAsset.recolorChildren)
                {
                    ParticleSystem[] particleChildren = pfx.GetComponentsInChildren<ParticleSystem>();
                    for (int i = 0; i < particleChildren.Length; i++)
                    {
                        var main = particleChildren[i].main;
                        main.startColor = color;
                    }
                }
                else
                {
                    var main = pfx.main;
                    main.startColor = color;
                }
            }
        }

        activeParticles.Add(pfx);

        // Looping systems get no timer and stay active until StopPFXAndRecycle or
        // CleanUpParticles.
        if (!pfx.main.loop)
        {
            StartCoroutine(RecycleWhenFinished(pfx));
        }

        if (!string.IsNullOrEmpty(effectAsset.audioEvent))
        {
            AudioManager.Instance.PlayOneShotAt(effectAsset.audioEvent, position);
        }

        return pfx;
    }

    /// <summary>
    /// With recolorChildren, every nested system takes the level tint when pfxColor is Dust or
    /// Water and the caller color otherwise. The root then takes the caller color unless pfxColor
    /// is None. Without recolorChildren, only the root is tinted, with the caller color.
    /// </summary>
    ParticleSystem SpawnPFXWithColor(PFXType type, Vector3 position, Color color, Transform parent = null, Quaternion rotation = new Quaternion())
    {
        ParticleEffect effectAsset = this.GetEffectAsset(type);

        if (effectAsset == null)
        {
            return null;
        }

        ParticleSystem pfx = effectAsset.prefab.Spawn(position + effectAsset.offset, rotation);
        pfx.transform.localScale = effectAsset.initialScale;
        if (parent != null)
        {
            pfx.transform.SetParent(parent, true);
        }

        if (effectAsset.recolorChildren)
        {
            Color childColor = color;

            if (Singleton<LevelManager>.Instance.level != null)
            {
                switch (effectAsset.pfxColor)
                {
                    case PFXColor.Dust:
                        childColor = ColorManager.Instance.GetDustColorAtPosition(position + effectAsset.offset);
                        break;
                    case PFXColor.Water:
                        childColor = Singleton<LevelManager>.Instance.level.waterColor;
                        break;
                }
            }

            // Recolor children (like smoke) to stage dust AND the current disc
            ParticleSystem[] particleChildren = pfx.GetComponentsInChildren<ParticleSystem>();
            // GetComponentsInChildren also returns the root system, so for a Dust effect the root
            // is first set to the dust color and then overwritten with the caller color below.
            for (int i = 0; i < particleChildren.Length; i++)
            {
                var main = particleChildren[i].main;
                main.startColor = childColor;
            }

            // Color the parent (e.g. lightning) 
            if (effectAsset.pfxColor != PFXColor.None)
            {
                var mainParent = pfx.main;
                mainParent.startColor = color;
            }
        }
        else
        {
            var main = pfx.main;
            main.startColor = color;
        }

        activeParticles.Add(pfx);
        
        if (!pfx.main.loop)
        {
            StartCoroutine(RecycleWhenFinished(pfx));
        }

        if (!string.IsNullOrEmpty(effectAsset.audioEvent))
        {
            AudioManager.Instance.PlayOneShotAt(effectAsset.audioEvent, position);
        }

        return pfx;
    }

    public ParticleSystem PlayPFX(PFXType type, Vector3 position, Color color, Transform parent, Quaternion rotation)
    {
        return SpawnPFXWithColor(type, position, color, parent, rotation);
    }

    public ParticleSystem PlayPFX(PFXType type, Vector3 position, Color color, Transform parent = null)
    {
        // Defaults to the prefab's own rotation; for an unknown type the lookup yields null, the
        // rotation falls back to the default value and the spawn call returns null.
        Quaternion rotation = GetEffectAsset(type)?.prefab.transform.rotation ?? new Quaternion();
        return SpawnPFXWithColor(type, position, color, parent, rotation);
    }

    public ParticleSystem PlayPFX(PFXType type, Vector3 position, Transform parent, Quaternion rotation)
    {
        return SpawnPFX(type, position, parent, rotation);
    }

    public ParticleSystem PlayPFX(PFXType type, Vector3 position, Transform parent = null)
    {
        Quaternion rotation = GetEffectAsset(type)?.prefab.transform.rotation ?? new Quaternion();
        return SpawnPFX(type, position, parent, rotation);
    }
    
    public void CleanUpParticles()
    {
        // Cancels pending recycle timers so they cannot touch systems recycled here; it also stops
        // any other coroutine running on this component.
        StopAllCoroutines();

        for (int i = 0; i < activeParticles.Count; i++)
        {
            activeParticles[i].gameObject.Recycle();
        }
        activeParticles.Clear();
    }

    IEnumerator RecycleWhenFinished(ParticleSystem pfx)
    {
        var main = pfx.main;
        // WaitForSeconds runs on scaled time, so a lower Time.timeScale lengthens the wait.
        yield return new WaitForSeconds(main.duration);
        activeParticles.Remove(pfx);

        // Skips a system that has been destroyed or whose object is already inactive.
        if (pfx != null && pfx.gameObject.activeSelf)
        {
            pfx.gameObject.Recycle();
        }
    }

    public void StopPFXAndRecycle(ParticleSystem pfx)
    {
        // StopEmitting lets particles that are already alive finish, and the recycle follows one
        // full duration after the stop.
        pfx.Stop(true, ParticleSystemStopBehavior.StopEmitting);
        StartCoroutine(RecycleWhenFinished(pfx));
    }
}
