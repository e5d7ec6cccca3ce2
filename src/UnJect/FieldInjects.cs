/*
 * Field attributes that each describe a way to locate a field's value. Through FindDependency,
 * every concrete subclass returns the object for the field's type, searching the owning
 * component's hierarchy or the whole scene, or returns null when nothing is found.
 * ExtractComponent is shared by the name and tag variants: it returns the GameObject itself when
 * the field is typed as GameObject, and otherwise a component of the field's type.
 */
using UnityEngine;
using System.Reflection;

namespace UnJect
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public abstract class FieldInject : System.Attribute
    {
        public bool Optional { get; set; }

        protected object ExtractComponent(GameObject go, System.Type type)
        {
            // A field declared as GameObject, or a base type of it, receives the object itself
            // rather than a component.
            if (typeof (GameObject).IsAssignableFrom(type))
                return go;

            return go.GetComponent(type);
        }

        public abstract object FindDependency(Component comp, FieldInfo field);

        public override string ToString()
        {
            return string.Format("[{0}]", GetType().Name);
        }
    }

    public sealed class InjectByType : FieldInject
    {
        public bool Recursive { get; set; }
        public bool SearchParents { get; set; }

        public InjectByType(bool recursive = true)
        {
            Recursive = recursive;
        }

        public override object FindDependency(Component comp, FieldInfo field)
        {
            // Starting from the root transform widens the search to the whole hierarchy this
            // component belongs to.
            if (SearchParents)
                comp = comp.transform.root;


            // GetComponentInChildren also checks the starting object itself, not just its
            // children.
            if (Recursive)
                return comp.GetComponentInChildren(field.FieldType);
            else
                return comp.GetComponent(field.FieldType);
        }

        public override string ToString()
        {
            return string.Format("[InjectByType(Recursive = {0}, SearchParents = {1})]", Recursive, SearchParents);
        }
    }

    public sealed class InjectByTag : FieldInject
    {
        public string Tag { get; set; }
        public bool Recursive { get; set; }

        public InjectByTag(string tag, bool recursive = true)
        {
            this.Tag = tag;
            this.Recursive = recursive;
        }

        public override object FindDependency(Component comp, FieldInfo field)
        {
            // All direct children are checked before any deeper level, so a tagged direct child
            // beats a deeper match. The component's own object is never checked.
            foreach (Transform child in comp.transform)
            {
                // The first tagged child ends the search, and the result is null if that child
                // lacks the requested component.
                if (child.CompareTag(Tag))
                    return ExtractComponent(child.gameObject, field.FieldType);
            }

            if (Recursive)
            {
                foreach (Transform child in comp.transform)
                {
                    // Recurses with the child Transform as the component, searching its children
                    // and then deeper.
                    object maybe_result = FindDependency(child, field);
                    if (maybe_result != null)
                        return maybe_result;
                }
            }

            return null;
        }

        public override string ToString()
        {
            return string.Format("[InjectByTag(Tag = {0}, Recursive = {1})]", Tag, Recursive);
        }
    }


    public sealed class InjectSharedByName : FieldInject
    {
        public string Name { get; set; }

        public InjectSharedByName(string name = null)
        {
            Name = name;
        }

        public override object FindDependency(Component comp, FieldInfo field)
        {
            // GameObject.Find returns only active objects with this name.
            GameObject go = GameObject.Find(Name);
            if (go)
                return ExtractComponent(go, field.FieldType);

            return null;
        }

        public override string ToString()
        {
            return string.Format("[InjectSharedByName(Name = {0})]", Name);
        }
    }

    public sealed class InjectSharedByType : FieldInject
    {
        public InjectSharedByType()
        {
        }

        public override object FindDependency(Component comp, FieldInfo field)
        {
            // Searches the whole scene for the first active object of the field's type.
            return GameObject.FindObjectOfType(field.FieldType);
        }
    }

    public sealed class InjectSharedByTag : FieldInject
    {
        public string Tag { get; set; }

        public InjectSharedByTag(string tag)
        {
            Tag = tag;
        }

        public override object FindDependency(Component comp, FieldInfo field)
        {
            // FindWithTag returns a single active object carrying the tag.
            GameObject go = GameObject.FindWithTag(Tag);
            if (go)
                return ExtractComponent(go, field.FieldType);

            return null;
        }

        public override string ToString()
        {
            return string.Format("[InjectSharedByTag(Tag = {0})]", Tag);
        }
    }
}
