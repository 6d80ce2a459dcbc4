/// <summary>
/// Min-heap of node ids ordered by a keys array that the caller owns and updates: the lowest key
/// pops first. ChangePriority is called after an id's key has dropped.
/// </summary>
public class IndexedPriorityQueueLow
{
	private float[] keys;
	private int[] heap;
	// Where each id stands in heap (1-based), 0 when it is not queued.
	private int[] place;
	private int count;

	public IndexedPriorityQueueLow(float[] keys, int size)
	{
		this.keys = keys;
		heap = new int[size + 1];
		place = new int[size];
	}

	public bool Empty()
	{
		return count == 0;
	}

	public void Insert(int id)
	{
		heap[++count] = id;
		place[id] = count;
		Up(count);
	}

	public int Pop()
	{
		int id = heap[1];
		Swap(1, count--);
		place[id] = 0;
		Down(1);
		return id;
	}

	public void ChangePriority(int id)
	{
		Up(place[id]);
	}

	private void Up(int n)
	{
		while (n > 1 && keys[heap[n / 2]] > keys[heap[n]])
		{
			Swap(n / 2, n);
			n /= 2;
		}
	}

	private void Down(int n)
	{
		while (2 * n <= count)
		{
			int child = 2 * n;
			if (child < count && keys[heap[child + 1]] < keys[heap[child]])
				child++;
			if (keys[heap[n]] <= keys[heap[child]])
				break;
			Swap(n, child);
			n = child;
		}
	}

	private void Swap(int a, int b)
	{
		int t = heap[a];
		heap[a] = heap[b];
		heap[b] = t;
		place[heap[a]] = a;
		place[heap[b]] = b;
	}
}
