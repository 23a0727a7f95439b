/*
 * Serves as the shared base for wrapped values: a static OnHacked event, BinaryFormatter helpers
 * that turn objects into bytes and back, and a reversible byte scrambler. Encrypt prefixes a
 * random byte and XORs each data byte with the previous output byte, and Decrypt undoes this
 * pairwise. ToByteArray and FromByteArray apply the same steps to a whole wrapper, with a leading
 * zero byte as a format marker.
 */
using ElmeNex.Core.Utils;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Threading;

namespace ElmeNex.Core.Utils {
    [Serializable]
    public abstract class ICryptedData
    {
        public abstract string StringValue { get; set; }

        private static System.Random rand = new System.Random();

        public delegate void Hacked();
        private static Hacked fnj;

        public static event Hacked OnHacked
        {
            add
            {
                Hacked _old_fnj;
                Hacked _new_fnj;
                // Subscribing is lock-free: the combined delegate is stored only if fnj still
                // holds the value read, otherwise the loop retries against the newer list.
                do {
                    _old_fnj = fnj;
                    _new_fnj = (Hacked)Delegate.Combine(_old_fnj, value);
                } while (Interlocked.CompareExchange(ref fnj, _new_fnj, _old_fnj) != _old_fnj);
            }
            remove
            {
                Hacked _old_fnj;
                Hacked _new_fnj;
                do {
                    _old_fnj = fnj;
                    _new_fnj = (Hacked)Delegate.Remove(_old_fnj, value);
                } while (Interlocked.CompareExchange(ref fnj, _new_fnj, _old_fnj) != _old_fnj);
            }
        }

        protected static void RaiseOnHacked() {
            if (fnj != null)
            {
                fnj();
            }
        }

        public static ICryptedData FromByteArray(byte[] data) {
            // The input needs at least one byte, and a result that is not an ICryptedData comes
            // back as null from the as cast.
            if (data[0] == 0) {
                return ByteArrayToObject(ICryptedData.Decrypt(data.SubArray(1, data.Length - 1))) as ICryptedData;
            }
            throw new InvalidOperationException ();
        }

        public byte[] ToByteArray()
        {
            var result = Encrypt(ObjectToByteArray(this));
            var final = new byte[result.Length + 1];
            final[0] = 0;
            Array.Copy(result, 0, final, 1, result.Length);
            return final;
        }

        protected static byte[] ObjectToByteArray(Object obj) {
            if (obj == null) {
                return null;
            }
            using (MemoryStream ms = new MemoryStream()) {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize (ms, obj);
                return ms.ToArray ();
            }
        }

        protected static object ByteArrayToObject(byte[] bytes) {
            if (bytes == null) {
                return null;
            }
            using (MemoryStream ms = new MemoryStream()) {
                ms.Write (bytes, 0, bytes.Length);
                // Rewinds after writing, because Deserialize reads from the current position,
                // which would otherwise be the end of the stream.
                ms.Seek (0, SeekOrigin.Begin);
                BinaryFormatter bf = new BinaryFormatter();
                return bf.Deserialize (ms);
            }
        }

        protected static byte[] Encrypt(byte[] data) {
            if (data == null) {
                return null;
            }

            var final = new byte[data.Length + 1];

            // Every byte starts out random, but only final[0] keeps its random value; it seeds the
            // chain below.
            rand.NextBytes (final);

            for (int i = 0; i < data.Length; ++i) {
                // Example: data {5,3} with final[0]=9 gives final[1]=5^9=12 and final[2]=3^12=15,
                // so the output is {9,12,15}; the same input comes out different on each call.
                final [i + 1] = (byte)(data [i] ^ final [i]);
            }

            return final;
        }

        protected static byte[] Decrypt(byte[] data) {
            if (data == null){
                return null;
            }

            var final = new byte[data.Length - 1];

            for (int i = 0; i < final.Length; ++i) {
                // Each output byte is the XOR of a byte and its predecessor: {9,12,15} yields
                // 12^9=5 and 15^12=3.
                final [i] = (byte)(data [i + 1] ^ data [i]);
            }

            return final;
        }
    }
}
