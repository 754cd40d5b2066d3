/// <summary>
/// Binary heap in a fixed array. The item that CompareTo ranks highest comes first; every item keeps
/// its heapIndex current.
/// </summary>
public class Heap<T> where T : IHeapItem<T> {

	private T[] items;
	private int currentItemCount;

	public Heap (int maxSize) {
		items = new T[maxSize];
	}

	public int Count {
		get {
			return currentItemCount;
		}
	}

	public void Add (T item) {
		item.heapIndex = currentItemCount;
		items[currentItemCount] = item;
		currentItemCount++;
		SortUp(item);
	}

	/// <summary>
	/// Takes the first item out and moves the last item to the top to sort it down.
	/// </summary>
	public T RemoveFirst () {
		T firstItem = items[0];
		currentItemCount--;
		if (currentItemCount > 0) {
			items[0] = items[currentItemCount];
			items[0].heapIndex = 0;
			SortDown(items[0]);
		}
		items[currentItemCount] = default(T);
		return firstItem;
	}

	/// <summary>
	/// Call after an item's ranking changed.
	/// </summary>
	public void UpdateItem (T item) {
		SortUp(item);
		SortDown(item);
	}

	/// <summary>
	/// The heapIndex may be stale (left over from another heap), so the slot is checked too.
	/// </summary>
	public bool Contains (T item) {
		int index = item.heapIndex;
		if (index < 0 || index >= currentItemCount) {
			return false;
		}
		return Equals(items[index], item);
	}

	void SortDown (T item) {
		while (true) {
			int childIndexLeft = item.heapIndex * 2 + 1;
			int childIndexRight = item.heapIndex * 2 + 2;
			if (childIndexLeft >= currentItemCount) {
				return;
			}

			int swapIndex = childIndexLeft;
			if (childIndexRight < currentItemCount && items[childIndexRight].CompareTo(items[childIndexLeft]) > 0) {
				swapIndex = childIndexRight;
			}

			if (item.CompareTo(items[swapIndex]) < 0) {
				Swap(item, items[swapIndex]);
			} else {
				return;
			}
		}
	}

	void SortUp (T item) {
		while (item.heapIndex > 0) {
			T parentItem = items[(item.heapIndex - 1) / 2];
			if (item.CompareTo(parentItem) > 0) {
				Swap(item, parentItem);
			} else {
				return;
			}
		}
	}

	void Swap (T itemA, T itemB) {
		int indexA = itemA.heapIndex;
		int indexB = itemB.heapIndex;
		items[indexA] = itemB;
		items[indexB] = itemA;
		itemA.heapIndex = indexB;
		itemB.heapIndex = indexA;
	}
}
