// Stand-in for the FunctionalExtensions library's Maybe and ValueObject, written from their callers.
namespace FunctionalExtensions
{
    public struct Maybe<T>
    {
        private readonly T _value;

        private Maybe(T value)
        {
            _value = value;
        }

        public bool HasValue => _value != null;
        public T Value => HasValue ? _value : throw new System.InvalidOperationException("Maybe has no value");

        public static implicit operator Maybe<T>(T value) => new Maybe<T>(value);
    }

    public abstract class ValueObject<T> where T : ValueObject<T>
    {
        protected abstract bool EqualsCore(T other);
        protected abstract int GetHashCodeCore();

        public override bool Equals(object obj) => obj is T other && EqualsCore(other);

        public override int GetHashCode() => GetHashCodeCore();
    }
}
