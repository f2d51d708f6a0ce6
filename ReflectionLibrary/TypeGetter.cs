/*
 * Picks one concrete type from an assembly for each registered base type, then builds instances of
 * it. Register bases with AddType, then call Process, then CreateInstance. The picks live in a
 * dictionary keyed by base type, so a later Process that finds candidates replaces the earlier
 * pick.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ReflectionLibrary
{
    /// <summary>
    /// The chooser must set output to the chosen index written as a string; anything else makes
    /// Process ask again.
    /// </summary>
    public delegate void ChooseTypeCallback(Type sourceType, List<Type> list, out object output);

    public class TypeGetter
    {
        ChooseTypeCallback callback;
        Func<Type, bool> isCreatable;
        List<Type> sourceTypes = new List<Type>();
        Dictionary<Type, Type> foundTypes = new Dictionary<Type, Type>();

        public TypeGetter(ChooseTypeCallback callback, Func<Type, bool> isCreatable)
        {
            this.callback = callback;
            this.isCreatable = isCreatable;
        }

        public void AddType(Type type)
        {
            sourceTypes.Add(type);
        }

        /// <summary>
        /// For each added base type, takes the creatable types of asm that derive from it or
        /// implement it; where there are several, the callback is asked until it hands back the
        /// index of one of them.
        /// </summary>
        public void Process(Assembly asm)
        {
            Type[] types = asm.GetTypes();

            foreach (Type sourceType in sourceTypes)
            {
                List<Type> list = new List<Type>();

                foreach (Type t in types)
                {
                    if (sourceType.IsAssignableFrom(t) && isCreatable(t))
                    {
                        list.Add(t);
                    }
                }

                // With no candidates the base stays unmapped, so CreateInstance returns null for
                // it.
                if (list.Count == 1)
                {
                    foundTypes[sourceType] = list[0];
                }
                else if (list.Count > 1)
                {
                    int index;
                    object output;

                    // Repeats until output is a string parsing to 0..Count-1; with two candidates,
                    // "abc" and "2" are refused and "1" picks list[1].
                    do
                    {
                        callback(sourceType, list, out output);
                    }
                    while (!int.TryParse(output as string, out index) || index < 0 || index >= list.Count);

                    foundTypes[sourceType] = list[index];
                }
            }
        }

        public T CreateInstance<T>() where T : class
        {
            Type type;

            if (!foundTypes.TryGetValue(typeof(T), out type))
            {
                return null;
            }

            return (T)Activator.CreateInstance(type);
        }
    }
}
