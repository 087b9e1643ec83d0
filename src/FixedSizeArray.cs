using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

/// <summary>
/// List of at most size items; slots from mCount up are kept null, and add past the capacity is
/// silently ignored.
/// </summary>
public sealed class FixedSizeArray<T> where T : BaseObj
{
	public FixedSizeArray(int size)
	{
		// A size of zero or less leaves mContents null, so any later call will throw.
		if (size <= 0)
		{
			return;
		}
		//initialize non-resizible list
		mContents = new List<T>(size);

		mCount = 0;
		mSorted = false;
	}

	public FixedSizeArray(int size, Comparer<T> comparator)
	{
		if (size <= 0)
		{
			return;
		}
		//initialize non-resizible list
		mContents = new List<T>(size);

		mCount = 0;
		mComparator = comparator;
		mSorted = false;
	}

	public void add(T obj)
	{
		// Capacity is the limit set in the constructor unless the list grows past it.
		if (mCount < mContents.Capacity)
		{
			if (mCount < mContents.Count)
			{
				mContents[mCount] = obj;
			}
			else
			{
				mContents.Add(obj);
			}
			mCount++;
		}
	}

	public void remove(T obj, bool ignoreComparator)
	{
		int objIndex = find(obj, ignoreComparator);

		if (objIndex != -1)
		{
			remove(objIndex);
		}
	}

	// remove from internal list
	public void remove(int index)
	{
		//if we try to remove past the count, exit
		if (index >= mCount)
		{
			return;
		}

		//remove from internal list
		if (index < mCount)
		{
			// Shifts the following items one slot left and nulls the last one, keeping their
			// order.
			for (var i = index; i < mCount; i++)
			{
				//if we aren't the last in the array, shift left
				if (((i + 1) < mContents.Count) && (i + 1 < mCount))
				{
					mContents[i] = mContents[i + 1];
				}
					//if we are, set null
				else
				{
					mContents[i] = null;
				}
			}
			mCount--;
		}
	}

	/// <summary>
	/// O(1) removal; pair it with swapWithLast to remove from the middle without shifting.
	/// </summary>
	public T removeLast()
	{
		T ret = null;
		if (mCount > 0)
		{
			ret = mContents[mCount - 1];
			mContents[mCount - 1] = null;
			mCount--;
		}

		return ret;
	}

	public void swapWithLast(int index)
	{
		//make sure we have stuff in our list and the index is valid
		if ((mCount > 0) && (index < mCount - 1))
		{
			// Moving an item changes the order, so the list is marked as unsorted.
			T swap = mContents[mCount - 1];
			mContents[mCount - 1] = mContents[index];
			mContents[index] = swap;

			//need to resort, mark it unsorted
			mSorted = false;
		}
	}

	public void set(int index, T obj)
	{
		//if we try to set past the count, exit
		if (index >= mCount)
		{
			return;
		}

		if (index < mCount)
		{
			mContents[index] = obj;
		}
	}

	public void clear()
	{
		for (var i = 0; i < mCount; i++)
		{
			mContents[i] = null;
		}
		mCount = 0;
		mSorted = false;
	}

	public T get(int index)
	{
		if (index >= mCount)
		{
			return null;
		}

		T ret = null;
		if ((index < mCount) && (index >= 0))
		{
			ret = mContents[index];
		}

		return ret;
	}

	public BaseObj[] getArray()
	{
		return mContents.ToArray();
	}

	public int find(T obj, bool ignoreComparator)
	{
		int index = -1;
		int count = mCount;
		bool sorted = mSorted;
		Comparer<T> comparator = mComparator;
		// Binary search is used only when the list is sorted and holds more than 16 items; smaller
		// lists use a linear scan.
		if (sorted && (ignoreComparator == false) && (count > LINEAR_SEARCH_CUTOFF))
		{
			if (comparator != null)
			{
				// Searches only the slots in use, and any negative result becomes -1.
				index = mContents.BinarySearch(0, count, obj, comparator);
			}
			else
			{
				index = mContents.BinarySearch(0, count, obj, null);
			}
			if (index < 0)
			{
				index = -1;
			}
		}
		else if ((comparator != null) && (ignoreComparator == false))
		{
			for (int i = 0; i < count; i++)
			{
				int result = comparator.Compare(mContents[i], obj);
				if (result == 0)
				{
					index = i;
					break;
				}
				else if ((result > 0) && sorted)
				{
					break;
				}
			}
		}
		else
		{
			for (int i = 0; i < count; i++)
			{
				if (mContents[i] == obj)
				{
					index = i;
					break;
				}
			}
		}

		return index;

	}

	public void sort(bool forceResort)
	{
		if ((!mSorted) || forceResort)
		{
			if (mComparator != null)
			{
				// Sorts only the slots in use with the comparator, leaving the null tail in place.
				mContents.Sort(0, mCount, mComparator);
			}
			else
			{
				mContents.Sort(0, mCount, null);
			}
			mSorted = true;
		}
	}

	public int getCount()
	{
		return mCount;
	}

	public int getCapacity()
	{
		// Returns the slots in use plus the null tail, not the capacity limit.
		return mContents.Count;
	}

	public void setComparator(Comparer<T> comparator)
	{
		mComparator = comparator;
		mSorted = false;
	}

	static int LINEAR_SEARCH_CUTOFF = 16;

	private List<T> mContents = null;
	private int mCount;
	private Comparer<T> mComparator;
	private bool mSorted;
}
