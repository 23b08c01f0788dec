// Stand-in for the app-store billing service: the products the game sells with their price texts, purchases and
// restores. It answers unpaid, so nothing is credited. Only test code sets Billing.Paid to true.
using System;
using System.Collections.Generic;
using System.Linq;

public static class Billing
{
	/// <summary>Whether purchases go through as paid. False unless test code sets it; the game never does.</summary>
	public static bool Paid { get; set; }

	static readonly Dictionary<string, string> Prices = new Dictionary<string, string> {
		{ "gold0", "$0.99" }, { "gold1", "$1.99" }, { "gold2", "$4.99" }, { "gold3", "$9.99" }, { "gold4", "$19.99" },
		{ "doubler", "$2.99" }, { "propack", "$4.99" }, { "alllevels", "$1.99" }
	};
	static readonly string[] NonConsumables = { "doubler", "propack", "alllevels" };
	static string[] Owned = new string[0]; // replaced, not changed in place, so each test's fresh statics own nothing

	/// <summary>The price text of a product, empty for a product the store does not sell.</summary>
	public static string Price(string product) => Prices.TryGetValue(product, out var price) ? price : string.Empty;

	/// <summary>Buys a product and answers whether it was paid; a paid non-consumable is owned from then on.</summary>
	public static void Purchase(string product, Action<bool> answer)
	{
		bool paid = Paid && Prices.ContainsKey(product);
		if (paid && Array.IndexOf(NonConsumables, product) >= 0 && Array.IndexOf(Owned, product) < 0) Owned = Owned.Append(product).ToArray();
		answer(paid);
	}

	/// <summary>Answers each owned non-consumable; none while unpaid.</summary>
	public static void Restore(Action<string> restored)
	{
		if (Paid) foreach (var product in Owned) restored(product);
	}
}
