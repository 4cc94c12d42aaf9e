// Stand-in for the Rewired input library: a small working replacement (the library is not available here). A player: its maps and the action values read through them.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    /// <summary>
    /// One player. Action values come from the keys held on the keyboard, through the player's enabled maps only.
    /// </summary>
    public class Player
    {
        internal readonly List<ControllerMap> maps = new List<ControllerMap>();

        public int id { get; }
        public string name { get; }
        public ControllerHelper controllers { get; }

        internal Player(int id, string name)
        {
            this.id = id;
            this.name = name;
            controllers = new ControllerHelper(this);
        }

        /// <summary>True while a key bound to the action is held.</summary>
        public bool GetButton(string actionName)
        {
            foreach (ActionElementMap b in EnabledBindings(actionName))
                if (StandIn.IsKeyHeld(b.elementIdentifierName))
                    return true;
            return false;
        }

        /// <summary>True only during the frame a key bound to the action went down.</summary>
        public bool GetButtonDown(string actionName)
        {
            foreach (ActionElementMap b in EnabledBindings(actionName))
                if (StandIn.IsKeyDown(b.elementIdentifierName))
                    return true;
            return false;
        }

        /// <summary>-1, 0 or 1: the sum of the contributions of the held keys bound to the action.</summary>
        public float GetAxisRaw(string actionName)
        {
            float value = 0;
            foreach (ActionElementMap b in EnabledBindings(actionName))
                if (StandIn.IsKeyHeld(b.elementIdentifierName))
                    value += b.axisContribution == Pole.Positive ? 1 : -1;
            return System.Math.Clamp(value, -1f, 1f);
        }

        private List<ActionElementMap> EnabledBindings(string actionName)
        {
            var result = new List<ActionElementMap>();
            InputAction action = ReInput.FindAction(actionName);
            if (action == null)
                return result;
            foreach (ControllerMap map in maps)
                if (map.enabled)
                    result.AddRange(map.ElementMapsWithAction(action.id));
            return result;
        }

        public sealed class ControllerHelper
        {
            public MapHelper maps { get; }

            internal ControllerHelper(Player player)
            {
                maps = new MapHelper(player);
            }

            public sealed class MapHelper
            {
                private readonly Player player;

                internal MapHelper(Player player)
                {
                    this.player = player;
                }

                public ControllerMap GetMap(ControllerType controllerType, int controllerId, string categoryName, string layoutName)
                {
                    return player.maps.Find(m => m.controllerType == controllerType && m.controllerId == controllerId
                        && m.categoryName == categoryName && m.layoutName == layoutName);
                }

                /// <summary>Enables or disables every map of the category on all of the player's controllers.</summary>
                public void SetMapsEnabled(bool state, string categoryName)
                {
                    foreach (ControllerMap map in player.maps)
                        if (map.categoryName == categoryName)
                            map.enabled = state;
                }

                /// <summary>
                /// Puts the configuration's default bindings back into the player's maps of that controller type.
                /// The maps keep their enabled state.
                /// </summary>
                public void LoadDefaultMaps(ControllerType controllerType)
                {
                    foreach (ControllerMap map in player.maps)
                        if (map.controllerType == controllerType)
                            map.SetBindings(ReInput.DefaultBindings(map.categoryName, map.layoutName));
                }
            }
        }
    }
}
