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
            string text = price;
            int d = BazaarManager.Product.ArabicNumbers(text);
            d /= 10;
            text = d.ToString() + " تومان";
            return text;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int ArabicNumbers(string arabicnumbers)
        {
            string text = string.Empty;
            int result;
            for (int num = 0; num < arabicnumbers.Length; num++)
            {
                if (char.IsDigit(arabicnumbers[num]))
                {
                    text = string.Concat(text, char.GetNumericValue(arabicnumbers, num));
                }
            }
            // 1 is returned when the text holds no digits.
            result = 1;
            if (!string.IsNullOrEmpty(text))
            {
                result = Convert.ToInt32(text);
            }
            return result;
        }

        /// <summary>
        /// Setters are internal, so only code in this assembly changes a product's state.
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

        /// <summary>
        /// hasReceipt is stored separately and is not derived from receipt.
        /// </summary>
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
