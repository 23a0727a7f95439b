/*
 * Holds the purchase state of one store item (availability, metadata, receipt and transaction ID)
 * behind properties whose setters are internal, so only code in this assembly changes them. Two
 * private static helpers turn a price string into an integer and then into a shorter currency
 * label.
 */
using System;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using UnityEngine.Purchasing;

namespace BazaarManager
{
    public class Product 
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool availableToPurchaseValue = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ProductMetadata metadataValue = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool hasReceiptValue = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string receiptValue = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string transactionIDValue = null;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string Get1930Currency(string price)
        {
            // The parsed value is divided by 10 with integer division, dropping the remainder:
            // "12,345" gives 12345, then 1234, then the fixed suffix.
            int d = BazaarManager.Product.ArabicNumbers(price);
            d /= 10;
            return d.ToString() + " تومان";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int ArabicNumbers(string arabicnumbers)
        {
            string digits = string.Empty;
            int result;
            // Keeps only characters char.IsDigit accepts, which includes non-Latin decimal digits;
            // GetNumericValue maps each to its numeric value, so they are appended as Latin digits
            // and separators are skipped.
            for (int i = 0; i < arabicnumbers.Length; i++)
            {
                if (char.IsDigit(arabicnumbers[i]))
                {
                    digits = string.Concat(digits, char.GetNumericValue(arabicnumbers, i));
                }
            }
            // With no digits found the result is 1, not 0; a digit run too large for int makes
            // Convert.ToInt32 throw OverflowException.
            result = 1;
            if (!string.IsNullOrEmpty(digits))
            {
                result = Convert.ToInt32(digits);
            }
            return result;
        }

        /// <summary>
        /// Each property only reads or writes its backing field; nothing ties hasReceipt to receipt
        /// being non-null, so whoever sets them must keep them consistent.
        /// </summary>
        public bool availableToPurchase
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return availableToPurchaseValue;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set
            {
                availableToPurchaseValue = value;
            }
        }

        public ProductMetadata metadata
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return metadataValue;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set
            {
                metadataValue = value;
            }
        }

        public bool hasReceipt
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return hasReceiptValue;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set
            {
                hasReceiptValue = value;
            }
        }

        public string receipt
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return receiptValue;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set
            {
                receiptValue = value;
            }
        }

        public string transactionID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return transactionIDValue;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set
            {
                transactionIDValue = value;
            }
        }
    }
}
