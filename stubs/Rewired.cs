// Stand-in for Rewired (input): players whose controller maps can be listed, removed, added and reloaded
// from the default maps the host gives, as the scene's input manager would, and axes whose values the host sets.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rewired
{
    public enum ControllerType { Keyboard, Mouse, Joystick }

    public enum Pole { Positive, Negative }

    public class ActionElementMap
    {
        public int actionId;
        public KeyCode keyCode;
        public Pole axisContribution;
    }

    public class ControllerMap
    {
        public ControllerType controllerType;
        public int categoryId;
        public bool enabled;
        public List<ActionElementMap> AllMaps = new List<ActionElementMap>();

        internal ControllerMap Copy() => new ControllerMap
        {
            controllerType = controllerType,
            categoryId = categoryId,
            enabled = enabled,
            AllMaps = AllMaps.Select(a => new ActionElementMap { actionId = a.actionId, keyCode = a.keyCode, axisContribution = a.axisContribution }).ToList(),
        };
    }

    public class Player
    {
        public int id;
        public Dictionary<string, float> axes = new Dictionary<string, float>();
        public float vibration;
        public ControllerHelper controllers = new ControllerHelper();
        internal ControllerMap[] defaultMaps;

        public Player(int id, params ControllerMap[] defaultMaps)
        {
            this.id = id;
            this.defaultMaps = defaultMaps;
            controllers.maps.player = this;
            controllers.maps.LoadDefaultMaps(ControllerType.Keyboard);
        }

        public float GetAxis(string actionName) => axes.TryGetValue(actionName, out float value) ? value : 0f;

        public void SetVibration(int motorIndex, float motorLevel, float duration)
        {
            // Only records the level and logs; the motor index and duration change nothing, unlike
            // Rewired, which drives that controller motor for that time.
            vibration = motorLevel;
            Debug.Log($"P{id} vibrates motor {motorIndex} at {motorLevel} for {duration} s");
        }

        public class ControllerHelper
        {
            public MapHelper maps = new MapHelper();
        }

        public class MapHelper
        {
            internal Player player;
            List<ControllerMap> maps = new List<ControllerMap>();

            public IEnumerable<ControllerMap> GetAllMaps() => maps.ToArray();

            /// <summary>
            /// Matches only controller type and category, so controllerId and layoutId are ignored
            /// and every map of that type and category goes, unlike Rewired, which removes the map
            /// of that controller and layout.
            /// </summary>
            public void RemoveMap(ControllerType controllerType, int controllerId, int categoryId, int layoutId) =>
                maps.RemoveAll(map => map.controllerType == controllerType && map.categoryId == categoryId);

            public void AddMap(ControllerType controllerType, int controllerId, ControllerMap map) => maps.Add(map);

            public void LoadDefaultMaps(ControllerType controllerType)
            {
                maps.RemoveAll(map => map.controllerType == controllerType);
                maps.AddRange(player.defaultMaps.Where(map => map.controllerType == controllerType).Select(map => map.Copy()));
            }

            public void SetMapsEnabled(bool state, int categoryId) => maps.Where(map => map.categoryId == categoryId).ToList().ForEach(map => map.enabled = state);
        }
    }

    public static class ReInput
    {
        public static ConfigHelper configuration = new ConfigHelper();
        public static PlayerHelper players = new PlayerHelper();

        /// <summary>Puts every player's maps back to its defaults.</summary>
        public static void Reset() => players.Players.ForEach(player => player.controllers.maps.LoadDefaultMaps(ControllerType.Keyboard));

        public class ConfigHelper
        {
            public bool useXInput = true;
        }

        public class PlayerHelper
        {
            public List<Player> Players = new List<Player>();

            public Player GetPlayer(int playerId) => Players.Find(player => player.id == playerId);
        }
    }
}
