// Stand-in for XamU.Infrastructure: a dictionary that tells bindings when its entries change.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace XamarinUniversity.Infrastructure
{
    public class ObservableDictionary<TKey, TValue> : IDictionary<TKey, TValue>, INotifyPropertyChanged, INotifyCollectionChanged
    {
        private readonly Dictionary<TKey, TValue> _items;

        public ObservableDictionary()
        {
            _items = new Dictionary<TKey, TValue>();
        }

        public ObservableDictionary(IDictionary<TKey, TValue> dictionary)
        {
            _items = new Dictionary<TKey, TValue>(dictionary);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public TValue this[TKey key]
        {
            get => _items[key];
            set
            {
                if (!_items.TryGetValue(key, out var old))
                {
                    Add(key, value);
                    return;
                }
                _items[key] = value;
                Notify(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, Pair(key, value), Pair(key, old)), false);
            }
        }

        public ICollection<TKey> Keys => _items.Keys;

        public ICollection<TValue> Values => _items.Values;

        public int Count => _items.Count;

        public bool IsReadOnly => false;

        public void Add(TKey key, TValue value)
        {
            _items.Add(key, value);
            Notify(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, Pair(key, value)), true);
        }

        public bool Remove(TKey key)
        {
            if (!_items.Remove(key, out var old))
            {
                return false;
            }
            Notify(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, Pair(key, old)), true);
            return true;
        }

        public void Clear()
        {
            _items.Clear();
            Notify(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset), true);
        }

        public bool ContainsKey(TKey key) => _items.ContainsKey(key);

        public bool TryGetValue(TKey key, out TValue value) => _items.TryGetValue(key, out value);

        public void Add(KeyValuePair<TKey, TValue> item) => Add(item.Key, item.Value);

        public bool Contains(KeyValuePair<TKey, TValue> item) => ((ICollection<KeyValuePair<TKey, TValue>>)_items).Contains(item);

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) => ((ICollection<KeyValuePair<TKey, TValue>>)_items).CopyTo(array, arrayIndex);

        public bool Remove(KeyValuePair<TKey, TValue> item) => Contains(item) && Remove(item.Key);

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private static KeyValuePair<TKey, TValue> Pair(TKey key, TValue value) => new KeyValuePair<TKey, TValue>(key, value);

        private void Notify(NotifyCollectionChangedEventArgs e, bool countChanged)
        {
            if (countChanged)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Count)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Keys)));
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Values)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item[]"));
            CollectionChanged?.Invoke(this, e);
        }
    }
}
