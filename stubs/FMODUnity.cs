// Stand-in for FMOD Studio's Unity integration (FMODUnity, FMOD.Studio). The audio engine is a device: this
// only logs and keeps what it is asked to play, and keeps the volume of each bus.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FMODUnity
{
    public class EventRefAttribute : Attribute
    {
    }

    public static class RuntimeManager
    {
        public static List<(string path, Vector3 position)> played = new List<(string path, Vector3 position)>();
        static Dictionary<string, FMOD.Studio.Bus> buses = new Dictionary<string, FMOD.Studio.Bus>();

        public static void PlayOneShot(string path, Vector3 position)
        {
            played.Add((path, position));
            Debug.Log("Play " + path + " at " + position);
        }

        public static FMOD.Studio.Bus GetBus(string path) => buses.TryGetValue(path, out FMOD.Studio.Bus bus) ? bus : buses[path] = new FMOD.Studio.Bus();
    }
}

namespace FMOD.Studio
{
    public class Bus
    {
        float volume = 1f;

        public void setVolume(float volume) => this.volume = volume;

        public void getVolume(out float volume) => volume = this.volume;
    }
}
