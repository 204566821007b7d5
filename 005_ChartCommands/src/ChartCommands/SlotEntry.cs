using System;
using System.Web;
using System.Collections.Generic;
using System.Threading;
using Dundas.Charting.WebControl;


namespace ChartCommands
{
	/// <summary>
	/// Represents an item in the memory pool 
    /// with last request time.
	/// </summary>
    internal class SlotEntry
	{
        #region Public properties and fields.

		/// <summary>
		/// Each slot keeps its index for its whole life, and the index becomes part of the
		/// formatted name.
		/// </summary>
		internal SlotEntry(int index)
		{
			this.Index = index;
		}

		/// <summary>
		/// Shows time of last request.
		/// </summary>
		internal DateTime LastUsed = DateTime.Now;

		/// <summary>
		/// Number of pool item.
		/// </summary>
		internal int Index = 0;
		#endregion
	}

	/// <summary>
	/// Represents a pool of file names with
	/// reusable indexes.
	/// </summary>
    internal class KeyRotator
	{
		#region Fields

		/// <summary>
		/// Current item in round robin.
		/// </summary>
		private LinkedListNode<SlotEntry> _currNode;

		/// <summary>
		/// Maximum item life time.
		/// </summary>
		private TimeSpan _itemLifeTime = TimeSpan.FromSeconds(6 * 60);

		/// <summary>
		/// Format of unique name.
		/// </summary>
		private string _namePattern = String.Empty;

		/// <summary>
		/// Memory pool of unique names
		/// </summary>
		private LinkedList<SlotEntry> _items = new LinkedList<SlotEntry>();
        #endregion

		#region Constructor

		/// <summary>
		/// Constructor how starts from the specific item.
		/// </summary>
		internal KeyRotator(TimeSpan itemLifeTime, string keyFormat)
		{
			// Callers pass the storage timeout, so a name is recycled only after its earlier image
			// may have expired.
			_itemLifeTime = itemLifeTime;
			_namePattern = keyFormat;

			// Add the first item
			_items.AddLast(new SlotEntry(_items.Count));
			_currNode = _items.First;
			// The first slot is backdated past the lifetime so the first NextKey call reuses index
			// 0 rather than appending index 1.
			_currNode.Value.LastUsed = 
				DateTime.Now - _itemLifeTime -
				TimeSpan.FromSeconds(1);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Check if the item may be reuse.
		/// </summary>
		/// <param name="node">Node containing item with index</param>
		/// <param name="currTime">Current date time</param>
		/// <returns>True if the item may be reused</returns>
		private bool CanReuse(LinkedListNode<SlotEntry> node, DateTime currTime)
		{
			// The comparison is strict: a slot used exactly one lifetime ago is still busy.
			TimeSpan past = currTime - node.Value.LastUsed;
			return past > _itemLifeTime;
		}

		/// <summary>
		/// Generates a unique name.
		/// </summary>
		/// <returns>Unique name</returns>
		internal string NextKey()
		{
			DateTime currTime = DateTime.Now;

			// Neccesary to block some thread to prevent from attempt of context
			// switch....
			lock(this)
			{
				// Current item is still in use
				if(!CanReuse(_currNode, currTime))
				{
					// Append new item in the end
					if(_currNode.Next == null)
					{
						// At the tail, the walk wraps to the head only if the head has expired.
						// Otherwise the pool grows.
						if(!CanReuse(_items.First, currTime))
						{
							_items.AddLast(new SlotEntry(_items.Count));
							_currNode = _items.Last;
						}
						else
						{
							_currNode = _items.First;
						}
					}
					else // Insert item in the middle
					{
						if(!CanReuse(_currNode.Next, currTime))
						{
							// A fresh slot is inserted ahead of a busy successor, so the successor
							// keeps its name. Its index is the count, so indexes stay unique even
							// when slots are added out of order.
							_items.AddAfter(_currNode, new SlotEntry(_items.Count));
						}
						_currNode = _currNode.Next;
					}
				}
				// Marking the chosen slot as used blocks its reuse for one lifetime.
				_currNode.Value.LastUsed = currTime;
				// Called under the lock, so the name matches the slot just chosen.
				return FormatKey();
			}
		}

		/// <summary>
		/// Gets current item name.
		/// </summary>
		/// <returns>Current item name</returns>
		internal string FormatKey()
		{
			// The pattern is a String.Format string, and {0} receives the slot index, e.g.
			// "chart_{0}.png" with index 3 gives "chart_3.png".
			return String.Format(_namePattern,
				_currNode.Value.Index);
		}
		#endregion
	}

	/// <summary>
	/// Global unique names manager
	/// </summary>
    internal static class KeyRotatorRegistry
	{
		/// <summary>
		/// Gets the pool of unique names for the pattern sample.
		/// </summary>
		/// <param name="patternSample">Pattern sample</param>
		/// <returns>Pool of unique names</returns>
		internal static KeyRotator GetRotator(string patternSample)
		{
			// This is a fast path read without the lock. The check is repeated under the lock so
			// that two threads never add the same pattern.
			if(_items.Contains(patternSample))
			{
				return (KeyRotator)_items[patternSample];
			}

			lock(_syncObj)
			{
				if(_items.Contains(patternSample))
				{
					return (KeyRotator)_items[patternSample];
				}

                // The lifetime is read once, when the pattern is first seen. Later timeout changes
                // do not affect existing rotators.
                KeyRotator newPool = new KeyRotator(ChartHttpHandler.GetStorageSettings().Timeout, patternSample);
				_items.Add(patternSample, newPool);
				return newPool;
			}
		}

		/// <summary>
		/// Items in collection
		/// </summary>
		private static System.Collections.Specialized.ListDictionary _items =
			new System.Collections.Specialized.ListDictionary();

		/// <summary>
		/// Sync object
		/// </summary>
		private static object _syncObj = new object();
	}
}
