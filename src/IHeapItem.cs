/*
 * Items that can be compared to one another and that store their own heap position.
 */
using System;

public interface IHeapItem<T> : IComparable<T>
{
	int heapIndex
    {
		get;
		set;
	}
}
