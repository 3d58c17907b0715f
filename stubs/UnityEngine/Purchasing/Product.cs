// Stand-in for the engine's Unity IAP module (UnityEngine.Purchasing): Product, ProductDefinition,
// ProductCollection and PurchaseEventArgs: the products the service knows, with the receipt of a
// purchase that was paid and not yet confirmed.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public class ProductDefinition
	{
		public ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			this.type = type;
		}

		public string id { get; }
		public ProductType type { get; }
	}

	public class Product
	{
		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
		}

		public ProductDefinition definition { get; }

		/// <summary>A paid purchase that the game has not confirmed yet.</summary>
		public bool hasReceipt => receipt != null;

		public string receipt { get; internal set; }

		public string transactionID { get; internal set; }
	}

	public class ProductCollection
	{
		readonly List<Product> m_products = new List<Product>();

		public Product[] all => m_products.ToArray();

		public Product WithID(string id) => m_products.FirstOrDefault(p => p.definition.id == id);

		internal void Add(ProductDefinition definition)
		{
			if (WithID(definition.id) == null)
				m_products.Add(new Product(definition));
		}
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product product)
		{
			purchasedProduct = product;
		}

		public Product purchasedProduct { get; }
	}
}
