// Stand-in for the Soomla store (billing, Soomla.Store). It answers unpaid: every balance is 0 unless
// a test's own call gives one.
using System.Collections.Generic;

namespace Soomla.Store
{
	public static class SoomlaStore
	{
		public static bool Initialized = true;
	}

	public static class StoreInventory
	{
		static Dictionary<string, int> balances = new Dictionary<string, int>();

		public static int GetItemBalance(string itemId)
		{
			int balance;
			return balances.TryGetValue(itemId, out balance) ? balance : 0;
		}

		/// <summary>(host) For a test's own call only; the example never gives anything.</summary>
		public static void GiveItem(string itemId, int amount)
		{
			balances[itemId] = GetItemBalance(itemId) + amount;
		}
	}
}
