/*
 * Models a key/value pair taken from a response, plus a base class for responses that decode such
 * values from their bytes. Two ResponseValue instances are equal when their keys are equal,
 * whatever their values.
 */
using FunctionalExtensions;

namespace SerialPortWrapper.Response
{
    public class ResponseValue : ValueObject<ResponseValue>
    {
        public object Key { get; private set; }
        public object Value { get; private set; }

        public ResponseValue(object key, object value)
        {
            Key = key;
            Value = value;
        }

        protected override bool EqualsCore(ResponseValue other)
        {
            // Value is ignored, so pairs with the same key but different values compare equal.
            return Key.Equals(other.Key);
        }

        protected override int GetHashCodeCore()
        {
            // A constant hash stays consistent with key-only equality, but every instance falls
            // into the same hash bucket.
            return 0;
        }
    }

    public abstract class ResponseValueBase<T> : ResponseBase where T : class
    {
        /// <summary>
        /// Subclasses decode Bytes into T. The Maybe allows for no result.
        /// </summary>
        public abstract Maybe<T> GetResponseValues();

        protected ResponseValueBase(byte[] bytes) : base(bytes)
        {
        }
    }
}
