// Stand-in for the Rewired input library: a small working replacement (the library is not available here). Listens for the next key and binds it to an action.
using System;
using System.Linq;
using UnityEngine;

namespace Rewired
{
    /// <summary>
    /// Started with a context, it waits for the next key that goes down (looked at once per frame) and
    /// binds it in the context's map, or stops when no key came within options.timeout seconds of unscaled time.
    /// </summary>
    public class InputMapper
    {
        internal bool running;
        private Context context;
        private float elapsed;

        public Options options { get; set; } = new Options();

        public event Action<InputMappedEventData> InputMappedEvent;
        public event Action<StoppedEventData> StoppedEvent;

        /// <summary>Starts listening; a mapper that is already listening is stopped first.</summary>
        public bool Start(Context context)
        {
            if (context == null || context.controllerMap == null || ReInput.FindAction(context.actionId) == null)
            {
                Debug.Log("Rewired: InputMapper.Start needs a controller map and an existing action.");
                return false;
            }
            Stop();
            this.context = context;
            elapsed = 0;
            running = true;
            ReInput.AddRunningMapper(this);
            return true;
        }

        /// <summary>Stops listening; raises StoppedEvent if it was listening.</summary>
        public void Stop()
        {
            if (!running)
                return;
            running = false;
            ReInput.RemoveRunningMapper(this);
            StoppedEvent?.Invoke(new StoppedEventData());
        }

        public void RemoveAllEventListeners()
        {
            InputMappedEvent = null;
            StoppedEvent = null;
        }

        internal void Poll()
        {
            if (!running)
                return;
            string key = AcceptsKeys() ? StandIn.KeysDownThisFrame.FirstOrDefault() : null;
            if (key != null)
            {
                ActionElementMap binding = Bind(key);
                InputMappedEvent?.Invoke(new InputMappedEventData { actionElementMap = binding });
                Stop();
                return;
            }
            elapsed += Time.unscaledDeltaTime;
            if (options.timeout > 0 && elapsed >= options.timeout)
                Stop();
        }

        // Only keyboard maps exist here, and a key is a button: it can go to a Full axis field only when allowed.
        private bool AcceptsKeys()
        {
            return context.controllerMap.controllerType == ControllerType.Keyboard
                && (context.actionRange != AxisRange.Full || options.allowButtonsOnFullAxisAssignment);
        }

        private ActionElementMap Bind(string key)
        {
            ControllerMap map = context.controllerMap;
            ActionElementMap replaced = context.actionElementMapToReplace;
            if (replaced != null && replaced.controllerMap != map)
                replaced = null;

            // Conflicts, as Rewired does by default (conflict checking on, the conflicting assignment replaced):
            // any other binding of the same key in the player's maps of every category is removed, so a key drives one binding only.
            foreach (ControllerMap other in ReInput.AllPlayers().First(p => p.maps.Contains(map)).maps.Where(m => m.controllerType == map.controllerType))
                foreach (ActionElementMap conflict in other.bindings.Where(b => b != replaced && b.elementIdentifierName == key).ToList())
                    other.DeleteElementMap(conflict.id);

            Pole contribution = context.actionRange == AxisRange.Negative ? Pole.Negative : Pole.Positive;
            AxisRange range = context.actionRange == AxisRange.Full ? AxisRange.Full : AxisRange.Positive;
            if (replaced == null)
                return map.AddBinding(context.actionId, key, contribution, range);

            replaced.actionId = context.actionId;
            replaced.elementIdentifierName = key;
            replaced.axisContribution = contribution;
            replaced.axisRange = range;
            return replaced;
        }

        public sealed class Context
        {
            public int actionId { get; set; }
            public ControllerMap controllerMap { get; set; }
            public AxisRange actionRange { get; set; }
            public ActionElementMap actionElementMapToReplace { get; set; }
        }

        public sealed class Options
        {
            /// <summary>Seconds of unscaled time to wait for a key; 0 waits without end.</summary>
            public float timeout { get; set; } = 5;
            public bool allowButtonsOnFullAxisAssignment { get; set; } = true;
        }

        public abstract class EventData { }

        public sealed class InputMappedEventData : EventData
        {
            public ActionElementMap actionElementMap { get; internal set; }
        }

        public sealed class StoppedEventData : EventData { }
    }
}
