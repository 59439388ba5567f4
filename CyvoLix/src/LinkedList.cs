using System;

namespace CyvoLix
{
	/// <summary>
	/// An item of a LinkedList. Callers may link items themselves through Next and Previous.
	/// </summary>
	public class LinkedListItem
	{
		public object Value;
		public LinkedListItem Next = null;
		public LinkedListItem Previous = null;

		public LinkedListItem(object value)
		{
			Value = value;
		}
	}

	/// <summary>
	/// A doubly linked list of objects, walked from First through each item's Next.
	/// </summary>
	public class LinkedList
	{
		LinkedListItem first = null;

		public LinkedListItem First
		{
			get { return first; }
		}
		/// <summary>
		/// Found by walking, so items linked in by callers are counted too.
		/// </summary>
		public LinkedListItem Last
		{
			get
			{
				LinkedListItem it = first;
				while (it != null && it.Next != null)
					it = it.Next;
				return it;
			}
		}
		public int Count
		{
			get
			{
				int n = 0;
				for (LinkedListItem it = first; it != null; it = it.Next)
					n++;
				return n;
			}
		}

		public LinkedListItem AddFirst(object value)
		{
			LinkedListItem it = new LinkedListItem(value);
			it.Next = first;
			if (first != null)
				first.Previous = it;
			first = it;
			return it;
		}
		public LinkedListItem AddLast(object value)
		{
			LinkedListItem last = Last;
			if (last == null)
				return AddFirst(value);
			LinkedListItem it = new LinkedListItem(value);
			last.Next = it;
			it.Previous = last;
			return it;
		}
		public LinkedListItem Add(object value)
		{
			return AddLast(value);
		}
		public void RemoveFirst()
		{
			if (first != null)
				Remove(first);
		}
		/// <summary>
		/// Unlinks the item; the item keeps its own links, so a loop may go on to its Next.
		/// </summary>
		public void Remove(LinkedListItem it)
		{
			if (it.Previous != null)
				it.Previous.Next = it.Next;
			else if (it == first)
				first = it.Next;
			if (it.Next != null)
				it.Next.Previous = it.Previous;
		}
	}
}
