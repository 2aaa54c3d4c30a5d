// Stand-in for the Unity Input System package (UnityEngine.Experimental.Input): an action asset
// read from JSON, its maps and actions found by name, enabled and copied. Written from what src/
// calls; not the package's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace UnityEngine.Experimental.Input
{
    public class InputAction
    {
        public string name;
    }

    public class InputActionMap
    {
        public string name;
        internal List<InputAction> actions = new List<InputAction>();
        public bool enabled { get; private set; }

        public InputAction GetAction(string actionName)
        {
            InputAction action = actions.FirstOrDefault(a => a.name == actionName);
            if (action == null) throw new ArgumentException("No action '" + actionName + "' in map '" + name + "'");
            return action;
        }

        /// <summary>
        /// Only sets the flag, while the package's Enable also starts the actions listening to
        /// their bound controls; no action here has bindings or callbacks.
        /// </summary>
        public void Enable() { enabled = true; }
        public void Disable() { enabled = false; }

        public InputActionMap Clone()
        {
            return new InputActionMap { name = name, actions = actions.Select(a => new InputAction { name = a.name }).ToList() };
        }
    }

    // {"maps": [{"name": ..., "actions": [{"name": ...}]}]}
    public class InputActionAsset : ScriptableObject
    {
        List<InputActionMap> maps = new List<InputActionMap>();

        /// <summary>
        /// Reads only map and action names, so bindings and all other properties in the JSON are
        /// dropped, unlike the package.
        /// </summary>
        public static InputActionAsset FromJson(string json)
        {
            InputActionAsset asset = new InputActionAsset();
            using (JsonDocument doc = JsonDocument.Parse(json)) {
                foreach (JsonElement map in doc.RootElement.GetProperty("maps").EnumerateArray()) {
                    InputActionMap m = new InputActionMap { name = map.GetProperty("name").GetString() };
                    foreach (JsonElement action in map.GetProperty("actions").EnumerateArray()) {
                        m.actions.Add(new InputAction { name = action.GetProperty("name").GetString() });
                    }
                    asset.maps.Add(m);
                }
            }
            return asset;
        }

        public InputActionMap GetActionMap(string nameOrId)
        {
            InputActionMap map = maps.FirstOrDefault(m => m.name == nameOrId);
            if (map == null) throw new ArgumentException("No action map '" + nameOrId + "' in asset");
            return map;
        }

        protected internal override Object Copy()
        {
            return new InputActionAsset { name = name, maps = maps.Select(m => m.Clone()).ToList() };
        }
    }

    [Serializable]
    public abstract class InputActionAssetReference
    {
        public InputActionAsset asset;
        protected InputActionAssetReference() { }
        protected InputActionAssetReference(InputActionAsset asset) { this.asset = asset; }
        public abstract void MakePrivateCopyOfActions();
    }
}

namespace UnityEngine.Experimental.Input.Utilities { }
namespace UnityEngine.InputSystem { }
