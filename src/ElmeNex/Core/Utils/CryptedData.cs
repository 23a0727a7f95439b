/*
 * Wraps a value of type T and keeps it three ways: as a plain cached copy, as a scrambled
 * serialized byte array, and as an MD5 digest of those bytes. Setting the value through the
 * constructor or StoredValue rebuilds all three. Reading StoredValue runs a full check at most
 * once per whole second: it decrypts the bytes, compares them with the serialized cache and checks
 * the digest, and raises the shared OnHacked event on any mismatch.
 */
using ElmeNex.Core.Utils;
using System;
using System.Security.Cryptography;
using System.Linq;

namespace ElmeNex.Core.Utils
{
    [Serializable]
    public partial class CryptedData<T> : ICryptedData
    {
        /// <summary>
        /// Whole seconds since origin at the last full check; reads in that same second return the
        /// cache without decrypting.
        /// </summary>
        private long lasTick;
        private DateTime origin;

        public CryptedData(T data) {
            origin = DateTime.MinValue;
            ProcessNewData (data);
        }

        private T m_storedValue;
        public T CachedValue {
            get { return m_storedValue; }
        }

        private byte[] Data;
        private byte[] Hash;
        public T StoredValue {
            get {
                if (Data == null) {
                    return default(T);
                }

                var ticks = (long)(DateTime.UtcNow - origin).TotalSeconds;

                if (lasTick == ticks) {
                    return CachedValue;
                }

                var data = ICryptedData.Decrypt (Data);

                // Two checks run here: the decrypted bytes must equal a fresh serialization of the
                // cached value, and Data must still hash to Hash.
                if (!data.SequenceEqual (ObjectToByteArray (m_storedValue)) || HashModifed()) {
                    RaiseOnHacked ();
                }

                lasTick = ticks;

                // The result is deserialized from the decrypted bytes, not taken from the cache,
                // even when OnHacked was just raised.
                return (T)ByteArrayToObject(data);
            }
            set {
                ProcessNewData (value);
            }
        }

        public override string StringValue {
            get { return StoredValue.ToString (); }
            set {
                StoredValue = (T)Convert.ChangeType(value, typeof(T));
            }
        }

        public static bool operator ==(CryptedData<T> v1, T v2)
        {
            if (v1 == null) {
                return false;
            }

            return v1.StoredValue.Equals(v2);
        }
        public static bool operator !=(CryptedData<T> v1, T v2)
        {
            if (v1 == null) {
                return true;
            }

            return !v1.StoredValue.Equals(v2);
        }
        public override string ToString ()
        {
            return StoredValue.ToString ();
        }

        public override bool Equals (object obj)
        {
            return StoredValue.Equals ((T)obj);
        }

        public new Type GetType (){ return typeof(T);}

        public override int GetHashCode ()
        {
            return StoredValue.GetHashCode ();
        }

        private byte[] MD5(byte[] originalBytes) {
            return new MD5CryptoServiceProvider().ComputeHash(originalBytes);
        }

        private bool HashModifed() {
            return !Hash.SequenceEqual(MD5(Data));
        }

        /// <summary>
        /// Hashing runs after encrypting, so Hash covers the random-seeded bytes that Data actually
        /// holds.
        /// </summary>
        private void ProcessNewData(T data) {
            Data = Encrypt(ObjectToByteArray(data));
            Hash = MD5(Data);
            m_storedValue = data;
        }
    }
}
