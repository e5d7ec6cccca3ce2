/*
 * Method attributes that carry an event name in Name; InjectEventByName stores the name and
 * formats it for display.
 */
using UnityEngine;

namespace UnJect
{
    [System.AttributeUsage(System.AttributeTargets.Method)]
    public abstract class EventInject : System.Attribute
    {
        public string Name { get; set; }

        public EventInject(string name = null)
        {
            Name = name;
        }
    }

    public sealed class InjectEventByName : EventInject
    {
        /// <summary>
        /// base() passes null, so Name is set only through the named property in the attribute
        /// usage.
        /// </summary>
        public InjectEventByName() : base()
        {
        }

        public override string ToString()
        {
            return string.Format("[InjectEventByName(Name = {0})]", Name);
        }
    }
}
