// Stand-in for the Rewired input library: a small working replacement (the library is not available here). Controller maps and their bindings.
using System;
using System.Collections.Generic;

namespace Rewired
{
    /// <summary>
    /// One player's map of one category and layout on one controller: a list of bindings.
    /// </summary>
    public class ControllerMap
    {
        private static int nextId;
        internal readonly List<ActionElementMap> bindings = new List<ActionElementMap>();

        public int id { get; }
        public int categoryId { get; }
        public string categoryName { get; }
        public int layoutId { get; }
        public string layoutName { get; }
        public ControllerType controllerType { get; }
        public int controllerId { get; }
        public bool enabled { get; set; }

        internal ControllerMap(ControllerType controllerType, int controllerId, int categoryId, string categoryName, int layoutId, string layoutName)
        {
            id = nextId++;
            this.controllerType = controllerType;
            this.controllerId = controllerId;
            this.categoryId = categoryId;
            this.categoryName = categoryName;
            this.layoutId = layoutId;
            this.layoutName = layoutName;
            enabled = true;
        }

        public List<ActionElementMap> ElementMapsWithAction(int actionId)
        {
            return bindings.FindAll(b => b.actionId == actionId);
        }

        public bool ContainsElementMap(int elementMapId)
        {
            return GetElementMap(elementMapId) != null;
        }

        public ActionElementMap GetElementMap(int elementMapId)
        {
            if (elementMapId < 0)
                return null;
            return bindings.Find(b => b.id == elementMapId);
        }

        public bool DeleteElementMap(int elementMapId)
        {
            ActionElementMap binding = GetElementMap(elementMapId);
            if (binding == null)
                return false;
            bindings.Remove(binding);
            binding.controllerMap = null;
            return true;
        }

        internal ActionElementMap AddBinding(int actionId, string key, Pole contribution, AxisRange axisRange)
        {
            var binding = new ActionElementMap(this, actionId, key, contribution, axisRange);
            bindings.Add(binding);
            return binding;
        }

        /// <summary>
        /// Replaces all bindings with the given ones (new ids); bindings of unknown actions are skipped.
        /// </summary>
        internal void SetBindings(List<BindingData> data)
        {
            foreach (ActionElementMap binding in bindings)
                binding.controllerMap = null;
            bindings.Clear();
            foreach (BindingData b in data)
            {
                InputAction action = ReInput.FindAction(b.action);
                if (action == null)
                    continue;
                AddBinding(action.id, b.key,
                    (Pole)Enum.Parse(typeof(Pole), b.contribution ?? "Positive"),
                    (AxisRange)Enum.Parse(typeof(AxisRange), b.axisRange ?? "Positive"));
            }
        }

        internal MapData ToData()
        {
            var data = new MapData { category = categoryName, layout = layoutName };
            foreach (ActionElementMap b in bindings)
            {
                data.bindings.Add(new BindingData
                {
                    action = ReInput.FindAction(b.actionId).name,
                    key = b.elementIdentifierName,
                    contribution = b.axisContribution.ToString(),
                    axisRange = b.axisRange.ToString()
                });
            }
            return data;
        }
    }

    /// <summary>
    /// One binding: a keyboard key (by its name) to an action, with the direction it pushes the action.
    /// </summary>
    public class ActionElementMap
    {
        private static int nextId;

        public int id { get; }
        public int actionId { get; internal set; }
        public string elementIdentifierName { get; internal set; }
        public Pole axisContribution { get; internal set; }
        /// <summary>Positive for a key bound as a button; Full for a key bound to a whole axis.</summary>
        public AxisRange axisRange { get; internal set; }
        public ControllerMap controllerMap { get; internal set; }

        internal ActionElementMap(ControllerMap map, int actionId, string key, Pole contribution, AxisRange axisRange)
        {
            id = nextId++;
            controllerMap = map;
            this.actionId = actionId;
            elementIdentifierName = key;
            axisContribution = contribution;
            this.axisRange = axisRange;
        }

        /// <summary>
        /// Whether a remapping UI field of this range shows this binding: a Positive field shows
        /// positive-contribution button bindings, a Negative field negative ones, a Full field full-axis ones.
        /// </summary>
        public bool ShowInField(AxisRange fieldRange)
        {
            if (fieldRange == AxisRange.Full)
                return axisRange == AxisRange.Full;
            if (axisRange == AxisRange.Full)
                return false;
            return fieldRange == AxisRange.Positive ? axisContribution == Pole.Positive : axisContribution == Pole.Negative;
        }
    }
}
