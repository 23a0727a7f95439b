using DeltaDNA;

namespace DeltaDNA
{
    /// <summary>
    /// The Product class is a helper class which can be used to track product objects. The attributes associated
    /// with products are intended to be used in conjunction with transactions to build up a picture of virtual currency
    /// activity. Multiple products may be combined to form a single transaction and is intended to be used in that form.
    /// </summary>
    public class Product : Product<Product>
    {
    }

    /// <summary>
    /// The Transaction class is a helper class which can be used to track transactions. The attributes associated
    /// with transactions are intended to be used to build up a picture of what is exchanged within your game. A transaction
    /// may contain multiple products forming a received or a spent collection of products. The methods of this class
    /// can be chained together to form a ‘Fluent Interface’.
    /// </summary>
    public class Transaction : Transaction<Transaction>
    {
        /// <summary>
        /// Passes all four arguments unchanged to the generic base. Received and spent are each one
        /// Product, and several products can be combined into one of them, so the transaction
        /// records both sides of an exchange.
        /// </summary>
        public Transaction(string name, string type, Product productsReceived, Product productsSpent) : base(name, type, productsReceived, productsSpent)
        {
        }
    }
}
