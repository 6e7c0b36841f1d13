/*
 * Provides callback lists for zero to three arguments. Each class pairs a linked list that keeps
 * the delegates in registration order with a dictionary from each delegate to its list node. Add
 * appends a delegate only when it is not already present. Remove finds the node through the
 * dictionary and unlinks it without scanning the list. Call walks the list from first to last and
 * invokes each delegate with the given arguments. The four classes share this logic and differ
 * only in how many arguments Call passes on.
 */
using System.Collections.Generic;

namespace TMPro
{

    public class FastAction
    {
        /// <summary>
        /// Keeps call order, and lookup maps each delegate to its node so that both collections
        /// hold the same set.
        /// </summary>
        LinkedList<System.Action> delegates = new LinkedList<System.Action>();
        Dictionary<System.Action, LinkedListNode<System.Action>> lookup = new Dictionary<System.Action, LinkedListNode<System.Action>>();

        public void Add(System.Action rhs)
        {
            // Duplicates are ignored, and delegate equality decides what counts as the same, so a
            // delegate added twice is still called once per Call.
            if (lookup.ContainsKey(rhs))
            {
                return;
            }
            lookup[rhs] = delegates.AddLast(rhs);
        }

        public void Remove(System.Action rhs)
        {
            LinkedListNode<System.Action> node;
            // Removing a delegate that was never added, or was already removed, does nothing.
            if (lookup.TryGetValue(rhs, out node))
            {
                lookup.Remove(rhs);
                delegates.Remove(node);
            }
        }

        public void Call()
        {
            // With nothing registered First is null and no delegate runs.
            var current = delegates.First;
            while (current != null)
            {
                current.Value();
                current = current.Next;
            }
        }
    }

    /// <summary>
    /// Works the same way as the untyped FastAction, except that each delegate receives one
    /// argument.
    /// </summary>
    public class FastAction<A>
    {
        LinkedList<System.Action<A>> delegates = new LinkedList<System.Action<A>>();

        Dictionary<System.Action<A>, LinkedListNode<System.Action<A>>> lookup = new Dictionary<System.Action<A>, LinkedListNode<System.Action<A>>>();

        public void Add(System.Action<A> rhs)
        {
            if (lookup.ContainsKey(rhs))
            {
                return;
            }
            lookup[rhs] = delegates.AddLast(rhs);
        }

        public void Remove(System.Action<A> rhs)
        {
            LinkedListNode<System.Action<A>> node;
            if (lookup.TryGetValue(rhs, out node))
            {
                lookup.Remove(rhs);
                delegates.Remove(node);
            }
        }

        public void Call(A a)
        {
            var current = delegates.First;
            while (current != null)
            {
                // Every delegate receives the same argument value, in the order the delegates were
                // added.
                current.Value(a);
                current = current.Next;
            }
        }
    }

    /// <summary>
    /// Works the same way as the versions above, passing two arguments to each delegate.
    /// </summary>
    public class FastAction<A, B>
    {
        LinkedList<System.Action<A, B>> delegates = new LinkedList<System.Action<A, B>>();

        Dictionary<System.Action<A, B>, LinkedListNode<System.Action<A, B>>> lookup = new Dictionary<System.Action<A, B>, LinkedListNode<System.Action<A, B>>>();

        public void Add(System.Action<A, B> rhs)
        {
            if (lookup.ContainsKey(rhs))
            {
                return;
            }
            lookup[rhs] = delegates.AddLast(rhs);
        }

        public void Remove(System.Action<A, B> rhs)
        {
            LinkedListNode<System.Action<A, B>> node;
            if (lookup.TryGetValue(rhs, out node))
            {
                lookup.Remove(rhs);
                delegates.Remove(node);
            }
        }

        public void Call(A a, B b)
        {
            var current = delegates.First;
            while (current != null)
            {
                current.Value(a, b);
                current = current.Next;
            }
        }
    }

    /// <summary>
    /// Works the same way as the versions above, passing three arguments to each delegate.
    /// </summary>
    public class FastAction<A, B, C>
    {
        LinkedList<System.Action<A, B, C>> delegates = new LinkedList<System.Action<A, B, C>>();

        Dictionary<System.Action<A, B, C>, LinkedListNode<System.Action<A, B, C>>> lookup = new Dictionary<System.Action<A, B, C>, LinkedListNode<System.Action<A, B, C>>>();

        public void Add(System.Action<A, B, C> rhs)
        {
            if (lookup.ContainsKey(rhs))
            {
                return;
            }
            lookup[rhs] = delegates.AddLast(rhs);
        }

        public void Remove(System.Action<A, B, C> rhs)
        {
            LinkedListNode<System.Action<A, B, C>> node;
            if (lookup.TryGetValue(rhs, out node))
            {
                lookup.Remove(rhs);
                delegates.Remove(node);
            }
        }

        public void Call(A a, B b, C c)
        {
            var current = delegates.First;
            while (current != null)
            {
                current.Value(a, b, c);
                current = current.Next;
            }
        }
    }

}
