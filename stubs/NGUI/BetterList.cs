// Stands in for NGUI's BetterList: a growing list whose count is "size".
using System.Collections.Generic;

public class BetterList<T>
{
	List<T> mList = new List<T>();

	public int size { get { return mList.Count; } }
	public T this[int i] { get { return mList[i]; } set { mList[i] = value; } }

	public void Add(T item) { mList.Add(item); }
	public void Clear() { mList.Clear(); }
	/// <summary>Removes the item at index; the ones after it move down.</summary>
	public void RemoveAt(int index) { mList.RemoveAt(index); }
}
