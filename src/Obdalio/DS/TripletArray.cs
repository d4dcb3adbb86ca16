/*
 * Fixed-size store for groups of three values kept flat in one array: a size of 4 gives 12 slots.
 */
namespace Obdalio.DS {
  public class TripletArray<T> {

    private int _size;
    public int size { get { return _size; } }

    private T[] _values;
    public T[] values { get { return _values; } set { _values = value; } }

    public TripletArray(int size) {
      _values = new T[size * 3];
      _size = size;
    }
  }
}
